// A stand-in for the phone's fingerprint / face reader: the finger command sets what the reader the
// app registered (stubs/Plugin.Fingerprint's FingerprintStandIn) answers to the next check.
using CoreServices;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace Quality.Host
{
    public static class Fingerprint
    {
        /// <summary>finger ok|fail|none|face: a finger that is accepted, one that is refused, no reader
        /// available, or a face reader that accepts.</summary>
        public static string Set(string answer)
        {
            if (!(IoC.Get<IFingerprint>() is FingerprintStandIn reader))
                return "no fingerprint reader is registered";
            switch (answer)
            {
                case "ok":
                case "face":
                    reader.Availability = FingerprintAvailability.Available;
                    reader.AuthenticationType = answer == "face" ? AuthenticationType.Face : AuthenticationType.Fingerprint;
                    reader.Accepts = true;
                    break;
                case "fail":
                    reader.Availability = FingerprintAvailability.Available;
                    reader.Accepts = false;
                    break;
                case "none":
                    reader.Availability = FingerprintAvailability.Unavailable;
                    break;
                default:
                    return "finger ok|fail|none|face";
            }
            return "(the reader: " + reader.Availability + ", " + reader.AuthenticationType + (reader.Accepts ? ", accepts" : ", refuses") + ")";
        }
    }
}
