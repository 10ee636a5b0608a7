/*
 * Serializable list of ExampleDataEntry items that also records a Type in TypeOfData. It starts as
 * String, and nothing here checks the entries against it.
 */
using System;
using System.Collections.Generic;

namespace TestCaseModel
{
    [Serializable()]
    public class ExampleDataList:List<ExampleDataEntry>
    {
        private Type typeOfData = typeof(String);

        public Type TypeOfData
        {
            get
            {
                return typeOfData;
            }
            set
            {
                typeOfData = value;
            }
        }
    }
}
