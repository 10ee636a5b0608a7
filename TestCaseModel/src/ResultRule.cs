/*
 * Holds one rule for expected results. It has a row filter expression, the name of a result column
 * and the boolean to write into that column. When ObsoleteTestCase is set,
 * TestCaseDataTable.ProcessRules removes the matching rows instead of writing the value. The class
 * is serializable, and the copy constructor duplicates a rule field by field.
 */
using System;

namespace TestCaseModel
{
    [Serializable()]
    public class ResultRule
    {
        /// <summary>
        /// ResultRule starts at 1, so NullConditionRule is 2; a new rule defaults to ResultRule.
        /// </summary>
        public enum ResultRuleType { ResultRule = 1, NullConditionRule };

        private ResultRuleType ruleType = ResultRuleType.ResultRule;
        public ResultRuleType RuleType
        {
            get { return ruleType; }
            set { ruleType = value; }
        }

        private string ruleName = "";
        public string RuleName
        {
            get { return ruleName; }
            set { ruleName = value; }
        }

        private string ruleExpression = "";
        public string RuleExpression
        {
            get { return ruleExpression; }
            set { ruleExpression = value; }
        }

        private string resultName = "";
        public string ResultName
        {
            get { return resultName; }
            set { resultName = value; }
        }

        private bool obsoleteTestCase = false;
        public bool ObsoleteTestCase
        {
            get { return obsoleteTestCase; }
            set { obsoleteTestCase = value; }
        }

        

        /// <summary>
        /// Read-only text built from the result name, an arrow and bool.ToString, e.g. name "Login"
        /// with state true gives "Login-&gt;True".
        /// </summary>
        public string ClearTextResult
        {
            get
            {
                string result = resultName + "->" + resultState.ToString();
                return result;
            }
        }

        private bool resultState = false;
        public bool ResultState
        {
            get { return resultState; }
            set { resultState = value; }
        }

        public ResultRule()
        {
        }

        /// <summary>
        /// Copies all six fields of oldRule; a null oldRule throws NullReferenceException on the
        /// first access.
        /// </summary>
        public ResultRule(ResultRule oldRule)
        {
            this.ruleType = oldRule.ruleType;
            this.ruleName = oldRule.ruleName;
            this.ruleExpression = oldRule.ruleExpression;
            this.resultName = oldRule.resultName;
            this.obsoleteTestCase = oldRule.obsoleteTestCase;
            this.resultState = oldRule.resultState;
        }

        /// <summary>
        /// Only the expression, result name and state are set; the name stays empty, the type stays
        /// ResultRule and ObsoleteTestCase stays false.
        /// </summary>
        public ResultRule(string ruleExpression, string resultName, bool resultState)
        {
            this.ruleExpression = ruleExpression;
            this.resultName = resultName;
            this.resultState = resultState;
        }
    }
}
