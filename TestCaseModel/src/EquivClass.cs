/*
 * Serializable record for one equivalence class: an identifier, a description, example data and an
 * integer order, each starting empty or zero unless set.
 */
using System;

namespace TestCaseModel
{
    [Serializable]
	public class EquivClass
	{
		private string id = "";
		public string Id
		{
			get { return id; }
			set { id = value; }
		}
		private string description = "";
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		private string exampleData = "";
		public string ExampleData
		{
			get { return exampleData; }
			set { exampleData = value; }
		}

        private int orderId = 0;
        public int OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }
		/// <summary>
		/// Sets only the identifier; the other fields keep their empty defaults.
		/// </summary>
		public	EquivClass (string id)
		{
			this.id     = id;
		}
		public	EquivClass()
		{
		}
    }
}
