/*
 * Keeps an ordered list of post-processing steps and applies them to one record.
 */
using Elsalix.PowerView.PQ;
using System.Collections;

namespace Elsalix.PowerView.Instrument
{
    public class PostProcessActions
    {
        ArrayList PostProcessList;
        public void Add(IPostProcessing postProcessAction)
        {
            PostProcessList.Add(postProcessAction);
        }

        public PostProcessActions()
        {
            PostProcessList = new ArrayList();
        }

        /// <summary>
        /// Steps run in the order they were added, all on the same record object; with none added
        /// nothing happens.
        /// </summary>
        public void ExecuteAll(PQDataSingleRecord pqDataSingleRecord)
        {
            foreach (IPostProcessing postProcessor in PostProcessList)
            {
                postProcessor.Process(pqDataSingleRecord);
            }
        }
    }
}
