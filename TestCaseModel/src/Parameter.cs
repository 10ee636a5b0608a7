/*
 * Serializable record of one test parameter: its name, its collection of equivalence classes, a
 * null condition kept both as text and as a ResultRule, and an integer order.
 */
using System;

namespace TestCaseModel
{
    [Serializable]
    public class Parameter
    {
        private string name = "";
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Starts as an empty collection rather than null, so classes can be added right after
        /// construction.
        /// </summary>
        private EquivClasses classes = new EquivClasses();
        public EquivClasses Classes
        {
            get { return classes; }
            set { classes = value; }
        }

        private string nullCondition = "";
        public string NullCondition
        {
            get { return nullCondition; }
            set { nullCondition = value; }
        }

        /// <summary>
        /// Null until assigned, unlike the text form, which starts empty.
        /// </summary>
        private ResultRule nullConditionExpr = null;
        public ResultRule NullConditionExpr
        {
            get { return nullConditionExpr; }
            set { nullConditionExpr = value; }
        }     

        private int orderId = 0;
        public int OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        public Parameter()
        {
        }
    }
}
