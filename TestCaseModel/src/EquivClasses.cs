/*
 * Keeps a serializable list of EquivClass items that are looked up by Id and shown in an order
 * held in OrderId. Lookups scan the list and take the first match. GetById and GetExampleData
 * throw when no item has the Id, while HasId and RemoveById report that with a bool. The ordering
 * members keep OrderId values unique and adjacent, and SortedClasses relies on them to return the
 * items in ascending order.
 */
using System;
using System.Collections.Generic;

namespace TestCaseModel
{
    [Serializable()]
    public class EquivClasses:List<EquivClass>
    {
        public bool HasId(string id)
        {
            foreach (EquivClass cl in this)
                if (cl.Id == id)
                    return true;
            return false;
        }

        /// <summary>
        /// Removes only the first item with the id. Remove then finds that item again by equality
        /// and returns its result.
        /// </summary>
        public bool RemoveById(string id)
        {
            for (int i = 0; i < Count; i++)
                if (base[i].Id == id)
                    return Remove(base[i]);
            return false;
        }

        public EquivClass GetById(string id)
        {
            foreach (EquivClass cl in this)
                if (cl.Id == id)
                    return cl;
            throw new Exception("No such Class with ID='" + id + "'");
        }

        public String GetExampleData(string id)
        {
            foreach (EquivClass cl in this)
                if (cl.Id == id)
                    return cl.ExampleData;
            throw new Exception("No such Class with ID='" + id + "'");
        }

        public EquivClasses()
        {
        }


        public List<EquivClass> SortedClasses
        {
            get
            {
                // OrderId is the dictionary key, so two items with the same OrderId make Add throw
                // ArgumentException.
                SortedDictionary<int, EquivClass> tempList = new SortedDictionary<int, EquivClass>();
                foreach (EquivClass cl in this)
                {
                    tempList.Add(cl.OrderId, cl);
                }
                return new List<EquivClass>(tempList.Values);
            }
        }



        /// <summary>
        /// Returns one above the highest OrderId. For example, ids 1, 2 and 5 give 6, and an empty
        /// list gives 1.
        /// </summary>
        public int GetNewOrderId() {
            int maxId = 0;
            foreach (EquivClass currentClass in this)
            {
                if (currentClass.OrderId > maxId)
                    maxId = currentClass.OrderId;
            }
            return maxId + 1;
        }

        /// <summary>
        /// Swaps OrderId with the item one place higher. If no item holds OrderId + 1, as for the
        /// last item or across a gap in the numbering, nothing changes.
        /// </summary>
        public void MoveDown(EquivClass currentClass) {
            foreach (EquivClass currentClass2 in this) {
                if (currentClass2.OrderId == currentClass.OrderId + 1) {
                    currentClass2.OrderId--;
                    currentClass.OrderId++;
                    break;
                }
            }
        }

        /// <summary>
        /// Mirror of MoveDown: swaps with the item holding OrderId - 1, and does nothing for the
        /// first item.
        /// </summary>
        public void MoveUp(EquivClass currentClass) {
            foreach (EquivClass currentClass2 in this) {
                if (currentClass2.OrderId == currentClass.OrderId - 1) {
                    currentClass2.OrderId++;
                    currentClass.OrderId--;
                    break;
                }
            }
        }
    }
}
