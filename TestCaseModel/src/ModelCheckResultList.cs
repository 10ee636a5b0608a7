/*
 * Serializable list of ModelCheckResult items, turned into English messages one per item, in list
 * order.
 */
using System;
using System.Collections.Generic;

namespace TestCaseModel
{
    [Serializable()]
    public class ModelCheckResultList:List<ModelCheckResult>
    {
        public ModelCheckResultList()
        {
        }

        /// <summary>
        /// ObjectDesc is inserted only into the missing-result and unused-result messages, and
        /// Comment is not included. Nothing, Null and any unnamed value fall to the default
        /// message, so the output always has as many lines as the list has items.
        /// </summary>
        public List<string> GetAsText() { 
            List<string> result=new List<string>();

            foreach(ModelCheckResult res in this){
                String msg = "";
                switch(res.Result){
                    case  ModelCheckResult.ResultType.ResultIsMissing:
                        msg = "No results assigned to test case  No." + res.ObjectDesc + "!";
                        break;
                    case ModelCheckResult.ResultType.ResultIsNeverUsedInModel:
                        msg = "Result '" + res.ObjectDesc + "' is never used in the model!";
                        break;
                    case ModelCheckResult.ResultType.NeedsRegeneration:
                        msg = "Result state is missing: Model needs regeneration of test cases!";
                        break;
                    default:
                        msg = "Unknown message!";
                        break;
                }
                result.Add(msg);
            }

            return result;
        }
    }
}
