/*
 * Serializable string-keyed dictionary of Parameter objects, with a display order held in each
 * Parameter's OrderId. Ordering works on the dictionary values as in EquivClasses. New parameters
 * take the next free number, and moves swap OrderId with the neighbour one step away. The sorted
 * view depends on those numbers staying unique.
 */
using System;
using System.Collections.Generic;

namespace TestCaseModel
{
    [Serializable()]
    public class Parameters:SerializationHelperLib.XmlSerializableDictionary<string, Parameter>
    {

        public List<Parameter> SortedParameters
        {
            get
            {
                // OrderId is the key, so two parameters with the same OrderId make Add throw
                // ArgumentException.
                SortedDictionary<int, Parameter> tempList = new SortedDictionary<int, Parameter>();
                foreach (Parameter p in this.Values)
                {
                    tempList.Add(p.OrderId, p);
                }
                return new List<Parameter>(tempList.Values);
            }
        }

        /// <summary>
        /// For example, OrderIds 1, 2 and 3 give 4, and an empty dictionary gives 1.
        /// </summary>
        public int GetNewOrderId()
        {
            int maxId = 0;
            foreach (Parameter par in this.Values)
            {
                if (par.OrderId > maxId)
                    maxId = par.OrderId;
            }
            return maxId + 1;
        }

        /// <summary>
        /// Does nothing if no parameter holds OrderId + 1, so the last parameter or a gap in the
        /// numbering blocks the move. MoveUp works the same way downward.
        /// </summary>
        public void MoveDown(Parameter par)
        {
            foreach (Parameter currentParameter2 in this.Values)
            {
                if (currentParameter2.OrderId == par.OrderId + 1)
                {
                    currentParameter2.OrderId--;
                    par.OrderId++;
                    break;
                }
            }
        }

        public void MoveUp(Parameter par)
        {
            foreach (Parameter currentParameter2 in this.Values)
            {
                if (currentParameter2.OrderId == par.OrderId - 1)
                {
                    currentParameter2.OrderId++;
                    par.OrderId--;
                    break;
                }
            }
        }
    }
}
