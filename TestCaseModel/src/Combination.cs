/*
 * Lists every combination of element states as rows of an integer table, with column i counting
 * from 0 up to its state count minus 1 and the last column changing fastest. Init stores the state
 * counts and sizes the table to their product, so it must run before Calculate. Calculate fills
 * the table by recursion from column 0. Derived classes then read NumberOfResults and Result.
 */
namespace TestCaseModel {
	public class Combination {
		private int[] elementStates = null;
		private int[] combination = null;
		private int numberOfResults = 0;
		private int numberOfElements = 0;

		private int[,] result = null;

		protected int NumberOfResults {
			get { return this.numberOfResults; }
		}

		protected int NumberOfElements {
			get { return this.numberOfElements; }
		}

		protected int[,] Result {
			get { return this.result; }
		}


		public Combination(int[] elementStateDef) {
			Init(elementStateDef);
		}


		/// <summary>
		/// Leaves every field unset, so a derived class must call Init before Calculate.
		/// </summary>
		public Combination() {

		}

		protected void Init(int[] elementStateDef)
		{
			numberOfElements = elementStateDef.Length;
			elementStates = elementStateDef;
			combination = new int[numberOfElements];


			//Anzahl ergebniszeilen abschätzen
			int e = 1;
			for (int i = 0; i < numberOfElements; i++)
			{
				e *= elementStates[i];
			}
			// Example: states {2,3} give e = 6 rows: (0,0),(0,1),(0,2),(1,0),(1,1),(1,2). A state
			// count of 0 makes e 0, and no row is ever written.
			result = new int[e, numberOfElements];
		}



		protected void Calculate() {
			// An empty array has one combination, the empty one, and no column to start on.
			if (numberOfElements == 0) numberOfResults = 1; else DoCalculate(0);
		}


		private void DoCalculate(int column)
		{
			for (int i = 0; i < elementStates[column]; i++)
			{

				combination[column] = i;

				// Only the last column writes a row, copying the shared combination buffer into
				// it. Earlier columns recurse, so the rightmost index varies fastest.
				if (!(column >= numberOfElements - 1))
				{
					DoCalculate(column + 1);
				}
				else
				{
					for (int e = 0; e < numberOfElements; e++)
					{
						result[numberOfResults, e] = combination[e];
					}
					numberOfResults++;
				}
			}
		}
	}

}
