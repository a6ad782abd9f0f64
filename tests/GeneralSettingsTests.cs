/*
 * Checks the general settings object of a multiprocessor system: which calibration values it
 * offers, when it may be edited, how a copy restores it, and how its topology check is written to
 * and read from an experiment store. Tests build the settings directly from two boolean callbacks
 * or reach them through a new MPExperimentAdapter. The serialization tests use a DSSerializeStore
 * filled either by Serialize or by hand, so the keys written in the store are the ones Deserialize
 * is expected to understand.
 */
using System;
using torneTec.Common.Serialization;
using torneTec.MPExperimentAdapter;
using torneTec.PlatformManagement.Automation;
using Xunit;

namespace torneTec.MPExperimentAdapter.Tests
{
    /// <summary>
    /// The system's general settings: values offered, editing, copying and the experiment file.
    /// </summary>
    public class GeneralSettingsTests
    {
        [Fact]
        public void OnlineCalibrationBehaviourAcceptsItsFiveValuesOnly()
        {
            // The first callback decides editability (see the next test); the second is held at
            // false throughout.
            MPGeneralSettings settings = new MPGeneralSettings(() => true, () => false, null);
            // Every declared OnlineCalibrationBehavior member must pass, so adding a member to the
            // enum keeps this loop valid.
            foreach (OnlineCalibrationBehavior behavior in Enum.GetValues(typeof(OnlineCalibrationBehavior)))
            {
                Assert.True(settings.IsValidEnumValue("StartOnlineCalibrationBehavior", typeof(OnlineCalibrationBehavior), behavior));
            }
            // 99 is not a declared member, so the check must reject it rather than accept any
            // value of the right type.
            Assert.False(settings.IsValidEnumValue("StartOnlineCalibrationBehavior", typeof(OnlineCalibrationBehavior), (OnlineCalibrationBehavior)99));
            // An unknown property name with an undeclared value is rejected too.
            Assert.False(settings.IsValidEnumValue("Other", typeof(AssignmentMode), (AssignmentMode)99));
        }

        [Fact]
        public void SettingsAreEditableOnlyWhileDisconnected()
        {
            // Captured by the lambda, so flipping it changes what the settings see without
            // building a new object.
            bool disconnected = true;
            MPGeneralSettings settings = new MPGeneralSettings(() => disconnected, () => false, null);
            Assert.True(settings.GeneralSettingsModeEditable);
            disconnected = false;
            Assert.False(settings.GeneralSettingsModeEditable);
        }

        [Fact]
        public void CopyAndRestoreKeepTheTopologyCheck()
        {
            MPGeneralSettings settings = new MPGeneralSettings(() => true, () => false, null);
            settings.EnableTopologyCheck = true;
            settings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.StartMeasurement;
            // The copy must keep the values it had at this point, not follow later changes made to
            // the original.
            MPGeneralSettings copy = (MPGeneralSettings)settings.CreateCopyGeneralSettings();
            settings.EnableTopologyCheck = false;
            settings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.None;

            // Restoring brings back both the flag and the calibration behaviour that were changed
            // after the copy.
            settings.RestoreGeneralSettingsFromCopy(copy);
            Assert.True(settings.EnableTopologyCheck);
            Assert.Equal(OnlineCalibrationBehavior.StartMeasurement, settings.StartOnlineCalibrationBehavior);
        }

        [Fact]
        public void TopologyCheckTravelsWithTheExperiment()
        {
            // Round trip: one adapter writes the store and a second, fresh adapter reads it back.
            MPExperimentAdapter saved = new MPExperimentAdapter();
            ((MPGeneralSettings)saved.GeneralSettings).EnableTopologyCheck = true;
            DSSerializeStore store = new DSSerializeStore();
            Assert.True(saved.Serialize(store));

            MPExperimentAdapter loaded = new MPExperimentAdapter();
            Assert.True(loaded.Deserialize(store));
            Assert.True(((MPGeneralSettings)loaded.GeneralSettings).EnableTopologyCheck);
        }

        [Fact]
        public void ATopologyCheckThatIsNoNumberFailsTheLoad()
        {
            // A hand-built store with a GeneralSettings section whose TopologyCheckEnabled value
            // cannot be parsed as a number.
            DSSerializeStore store = new DSSerializeStore();
            store.NewSection("GeneralSettings");
            store.WriteData("TopologyCheckEnabled", "yes");
            store.CloseSection();
            // The whole Deserialize reports failure, not just the topology flag.
            Assert.False(new MPExperimentAdapter().Deserialize(store));
        }

        [Fact]
        public void TheOlderPerSettingKeyLoadsTheTopologyCheck()
        {
            DSSerializeStore store = new DSSerializeStore();
            // Written at top level, outside any GeneralSettings section; "2" is expected to read
            // as an enabled check.
            store.WriteData("EnableTopologyCheck", "2");
            MPExperimentAdapter loaded = new MPExperimentAdapter();
            // The return value is not checked here, only that the flag comes through.
            loaded.Deserialize(store);
            Assert.True(((MPGeneralSettings)loaded.GeneralSettings).EnableTopologyCheck);
        }
    }
}
