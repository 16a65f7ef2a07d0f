/*
 * Abstract base pairing a string-keyed extras dictionary with two platform builder class names
 * that subclasses supply.
 */
using System.Collections.Generic;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api.Mediation
{
    public abstract class MediationExtras
    {
        public MediationExtras()
        {
            // Extras starts empty rather than null, though subclasses may replace it through the
            // protected setter.
            this.Extras = new Dictionary<string, string>();
        }

        public Dictionary<string, string> Extras { get; protected set; }
        public abstract string AndroidMediationExtraBuilderClassName { get; }
        public abstract string IOSMediationExtraBuilderClassName { get; }
    }
}
