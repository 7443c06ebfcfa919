/*
 * Holds the bridge's two switches, both on by default: EnableLogging gates message logging, and
 * ShowHarness can also be flipped by host messages.
 */
namespace Cymetec
{
    using UnityEngine;

    public class BridgeConfiguration
    {
        public bool EnableLogging;
        public bool ShowHarness;

        public BridgeConfiguration()
        {
            EnableLogging = true;
            ShowHarness = true;
        }

        public BridgeConfiguration(bool enableLogging, bool showHarness)
        {
            EnableLogging = enableLogging;
            ShowHarness = showHarness;
        }
    }
}
