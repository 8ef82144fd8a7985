using System.Collections.Generic;

namespace SplitTesting
{
    /// <summary>
    /// A split test: the groups a user can be put in and the group assigned to the current user.
    /// </summary>
    public interface ISplitTest
    {
        string Identifier { get; }

        string StorageKey { get; }

        string PaymentParametersIdentifier { get; }

        IEnumerable<SplitTestGroup> TestGroups { get; }

        SplitTestGroup CurrentGroup { get; }

        void Init(SplitTestGroup currentGroup);
    }
}
