/*
 * Serializable list of ResultRule items, looked up by RuleName with a linear scan that takes the
 * first match. A missing name gives null from GetRuleByName and false from HasResultRule.
 */
using System;
using System.Collections.Generic;

namespace TestCaseModel
{
    [Serializable()]
    public class ResultRules :List<ResultRule>
    {
        public ResultRules()
        {
        }

        public ResultRule GetRuleByName(string ruleName) {
            foreach (ResultRule rule in this)
                if (rule.RuleName == ruleName)
                    return rule;
            return null;
        }

        public bool HasResultRule(string ruleName) {
            foreach (ResultRule rule in this)
                if (rule.RuleName == ruleName)
                    return true;
            return false;
        }
    }
}
