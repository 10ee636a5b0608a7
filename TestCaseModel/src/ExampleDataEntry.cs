/*
 * Serializable holder for one string, Val, which stays null unless set through the constructor or
 * the property.
 */
using System;

namespace TestCaseModel
{
    [Serializable()]
    public class ExampleDataEntry
    {
        private string val = null;

        public string Val
        {
            get { return val; }
            set { val = value; }
        }

        public ExampleDataEntry()
        {
        }

        public ExampleDataEntry(String val)
        {
            this.val = val;
        }
    }
}
