/*
 * Serializable expected result of a test case, identified by Id, described by Desc and classified
 * by a ResultType. Id and Desc start as empty strings and the type starts as General. ResTypeText
 * turns the type into a German display label through GetResultTypeText.
 */
using System;

namespace TestCaseModel
{
    [Serializable()]
    public class ExpectedResult
    {
        public enum ResultType { 
            General,
            NegativeResult,
            ErrorMessage
        }

        private String id = "";
        private String desc = "";
        private ResultType resType = ResultType.General;


        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }


        public String Desc
        {
            get
            {
                return desc;
            }
            set
            {
                desc = value;
            }
        }

        public ResultType ResType
        {
            get
            {
                return resType;
            }
            set
            {
                resType = value;
            }
        }

        public String ResTypeText
        {
            get{
                return GetResultTypeText(resType);
            }
        }

        public static string GetResultTypeText(ResultType r){
            switch (r){
                case ResultType.General: return "Allgemein";
                case ResultType.ErrorMessage: return "Fehlermeldung";
                case ResultType.NegativeResult: return "Negativergebnis";
                // Returns null for any value outside the three named members, which an integer
                // cast into the enum can produce.
                default: return null;
            }
        }

        public ExpectedResult()
        {
        }

        public ExpectedResult(String id)
        {
            this.id = id;
        }
    }
}
