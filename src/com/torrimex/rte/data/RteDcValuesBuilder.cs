using com.torrimex.unipaas.management.data;
using com.torrimex.util;

namespace com.torrimex.rte.data
{
    /// <summary>
    /// Implementation of DC Build Strategy for Runtime
    /// Parses DC Values 
    /// </summary>
    class RteDcValuesBuilder : DcValuesBuilderBase
    {
        // ID of the value to be parsed
        private int dcValId;
        // att of the value to be parsed
        private char attr;
        // vector indication of the value
        private int isVector;
        // Display value to be parsed
        private string dispData;
        // linked values to be parsed
        private string linkData;
        // linked field null values to be parsed
        private string linkedFldNulls;

        /// <summary>
        /// Constructor
        /// </summary>
        public RteDcValuesBuilder(int dcValId, char attr, int isVector, string dispData, string linkData, string linkedFldNulls)           
        {
            this.dcValId = dcValId;
            this.attr = attr;
            this.isVector = isVector;
            this.dispData = dispData;
            this.linkData = linkData;
            this.linkedFldNulls = linkedFldNulls;
        }

        /// <summary>
        /// Parses the DC Values and creates a DcValues object
        /// </summary>
        public override DcValues Build()
        {
            // Any non-zero isVector counts as a vector.
            DcValues dcValues = CreateDcValues(isVector != 0);

            SetId(dcValues, dcValId);
            SetType(dcValues, (StorageAttribute)attr);          
         
            string[] displayValues = null;

            if (!string.IsNullOrEmpty(dispData))
            {
                // Display values are always parsed as UNICODE, whatever the attribute; link values
                // below use the attribute's own type.
                displayValues = ParseValues(dispData, StorageAttribute.UNICODE, true);
                SetDisplayValues(dcValues, displayValues);
            }

            if (!string.IsNullOrEmpty(linkData))
            {
                SetLinkValues(dcValues, ParseValues(linkData, (StorageAttribute)attr, true));
            }
            else
            {
                // Without link data the display values double as link values, so the display block
                // must run first; if both strings are null or empty, the link values are set to
                // null.
                SetLinkValues(dcValues, displayValues);
            }

            // Null flags are set only when the string has content.
            if (!string.IsNullOrEmpty(linkedFldNulls))
                SetNullFlags(dcValues, linkedFldNulls);

            return dcValues;
        }
    }
}
