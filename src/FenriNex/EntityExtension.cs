using UnityGameFramework.Runtime;

namespace FenriNex
{
    public static class EntityExtension
    {
        /// <summary>
        /// Generated ids count down from -1, so they never meet the positive ids that data rows
        /// give; one counter for the whole run.
        /// </summary>
        private static int s_SerialId = 0;

        public static int GenerateSerialId(this EntityComponent entityComponent)
        {
            return --s_SerialId;
        }
    }
}
