/*
 * List of ExpectedResult items found by Id with a linear scan. It raises ItemRemoved after each
 * removal made through its own Remove.
 */
using System;
using System.Collections.Generic;

namespace TestCaseModel
{
    public class ExpectedResults : List<ExpectedResult>
    {
        public delegate void ItemRemovedHandler(ExpectedResult removeItem);
        public event ItemRemovedHandler ItemRemoved;

        public bool Exists(String id)
        {
            foreach (ExpectedResult res in this)
            {
                if (res.Id == id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The new keyword hides List.Remove, so the event fires only when the caller holds this
        /// type. It also fires when the item was not in the list.
        /// </summary>
        new public bool Remove(ExpectedResult item)
        {
            bool ret = base.Remove(item);

            if (ItemRemoved != null)
                ItemRemoved(item);

            return ret; 
        }

        public ExpectedResult GetById(String id)
        {
            foreach (ExpectedResult res in this)
            {
                if (res.Id == id)
                    return res;
            }
            // Returns null rather than throwing when no item has the id.
            return null;
        }

        /// <summary>
        /// Renames every item with oldId, not only the first.
        /// </summary>
        public void ChangeId(String oldId, String newId)
        {
            foreach (ExpectedResult res in this)
            {
                if (res.Id == oldId)
                    res.Id = newId;
            }
        }
    }
}
