/*
 * Serializable dictionary from string keys to TestCaseDataTable objects, adding nothing to its
 * base.
 */
using System;
using SerializationHelperLib;

namespace TestCaseModel
{
    [Serializable()]
	public class TestCaseTableStorage :	XmlSerializableDictionary<String,TestCaseDataTable>
	{

		public TestCaseTableStorage()
		{
		}

	}
}
