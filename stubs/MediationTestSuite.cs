// Stands in for the Google Mobile Ads Mediation Test Suite (GoogleMobileAdsMediationTestSuite.Api):
// Show opens the suite and the user dismisses it at once, which raises OnMediationTestSuiteDismissed.
// Stand-in only: MediationTestSuite.ShownAppIds.
using System;
using System.Collections.Generic;

namespace GoogleMobileAdsMediationTestSuite.Api
{
    public class MediationTestSuite
    {
        /// <summary>Stand-in only: the app ids the suite was shown for, in order.</summary>
        public static readonly List<string> ShownAppIds = new List<string>();

        public static event EventHandler<EventArgs> OnMediationTestSuiteDismissed;

        public static void Show(string appId)
        {
            ShownAppIds.Add(appId);
            if (OnMediationTestSuiteDismissed != null)
                OnMediationTestSuiteDismissed(null, EventArgs.Empty);
        }
    }
}
