/*
 * Serializable finding from a model check: a ResultType code, a free comment and a description of
 * the object concerned. It defaults to Nothing with empty strings.
 */
using System;

namespace TestCaseModel
{
    [Serializable()]
    public class ModelCheckResult
    {
        /// <summary>
        /// Nothing is 0, so ResultIsMissing, ResultIsNeverUsedInModel and NeedsRegeneration take 1,
        /// 2 and 3. Null is set apart at 99.
        /// </summary>
        public enum ResultType {Null=99, Nothing=0, ResultIsMissing, ResultIsNeverUsedInModel, NeedsRegeneration }

        ResultType result = ResultType.Nothing;
        string comment = "";
        string objectDesc = "";

        public ResultType Result
        {
            get { return result; }
            set { result = value; }
        }
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }
        public string ObjectDesc
        {
            get { return objectDesc; }
            set { objectDesc = value; }
        }

        public ModelCheckResult()
        {
        }

        public ModelCheckResult(ResultType result, string comment) {
            this.result = result;
            this.comment = comment;
        }
    }
}
