/*
 * Describes a two-group split test with its identifier, storage key and payment-parameters
 * identifier, and records the current group once Init is called.
 */
using System.Collections.Generic;

namespace SplitTesting.Tests
{
    public class FamilyOfferWS601SplitTest : ISplitTest
    {
        /// <summary>
        /// Stays null until Init assigns it.
        /// </summary>
        public SplitTestGroup CurrentGroup { get; private set; }

        public void Init(SplitTestGroup currentGroup)
        {
            CurrentGroup = currentGroup;
        }

        public class Groups
		{
			public static SplitTestGroup DefaultFVC = new SplitTestGroup("DefaultFVC");
			public static SplitTestGroup FamilyPack = new SplitTestGroup("FamilyPack");
		}

        public string Identifier { get; } = "FamilyOfferWS601";

        public string StorageKey { get; } = "familyOfferWS601";

        public string PaymentParametersIdentifier { get; } = "FamilyOfferWS601";
		
		/// <summary>
		/// Holds the same instances created in Groups, with DefaultFVC first and FamilyPack second.
		/// </summary>
		public IEnumerable<SplitTestGroup> TestGroups { get; } = new SplitTestGroup[]
        {
            Groups.DefaultFVC,
            Groups.FamilyPack
        };
	}
}
