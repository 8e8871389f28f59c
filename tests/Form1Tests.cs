/*
 * Drives Form1 through its named controls to check how belt speed, line rate and line time follow
 * each other and follow the chosen speed unit and detector pitch. Each test builds its window
 * through Open, which sets unit and pitch on a throwaway window first, so choices kept from an
 * earlier test are replaced before the asserts run. Results are whole numbers and need not
 * round-trip: a typed rate of 1562 gives back a belt speed of 59, not 60.
 */
using System.Windows.Forms;
using Xunit;

namespace TallXSCalc.Tests {
    public class Form1Tests {

        // Chooses the unit and pitch on one window, as a user would, and opens a new one that
        // remembers them.
        private static Form1 Open(int speedUnit, int detectorPitch) {
            // The first window is disposed before the second is built, so the second can only see
            // these choices through whatever the form carries between windows.
            using (Form1 form = new Form1()) {
                Combo(form, "SpeedUnit").SelectedIndex = speedUnit;
                Combo(form, "DetectorPitch").SelectedIndex = detectorPitch;
            }
            return new Form1();
        }

        private static ComboBox Combo(Form1 form, string name) {
            // Looks only at top-level controls by name; a missing name gives null and a control of
            // another type makes the cast throw.
            return (ComboBox)form.Controls[name];
        }

        private static Control Box(Form1 form, string name) {
            return form.Controls[name];
        }

        [Fact]
        public void StartShowsDefaultsForRememberedUnitAndPitch() {
            using (Form1 form = Open(0, 1)) {
                form.Show();
                Assert.Equal(0, Combo(form, "SpeedUnit").SelectedIndex);
                Assert.Equal(1, Combo(form, "DetectorPitch").SelectedIndex);
                // With pitch index 1 and unit 0 these are the starting values the other expected
                // numbers scale from.
                Assert.Equal("30", Box(form, "BeltSpeed").Text);
                Assert.Equal("781", Box(form, "LineRate").Text);
                Assert.Equal("1280", Box(form, "LineTime").Text);
            }
        }

        [Fact]
        public void TypedBeltSpeedSetsLineRateAndTime() {
            using (Form1 form = Open(0, 1)) {
                Box(form, "BeltSpeed").Text = "60";
                // Doubling the speed from 30 to 60 doubles the line rate from 781 and halves the
                // line time from 1280.
                Assert.Equal("1562", Box(form, "LineRate").Text);
                Assert.Equal("640", Box(form, "LineTime").Text);
            }
        }

        [Fact]
        public void TypedLineRateSetsBeltSpeedAndLineTime() {
            using (Form1 form = Open(0, 1)) {
                Box(form, "LineRate").Text = "1562";
                Assert.Equal("59", Box(form, "BeltSpeed").Text);
                Assert.Equal("640", Box(form, "LineTime").Text);
            }
        }

        [Fact]
        public void TypedLineRateIsKeptWhileBeltSpeedIsEmpty() {
            using (Form1 form = Open(0, 1)) {
                Box(form, "BeltSpeed").Text = "";
                Box(form, "LineRate").Text = "781";
                Assert.Equal("29", Box(form, "BeltSpeed").Text);
                Assert.Equal("1280", Box(form, "LineTime").Text);
            }
        }

        [Fact]
        public void ChosenPitchRecomputesFromBeltSpeed() {
            using (Form1 form = Open(0, 1)) {
                // Index 2 gives 520 and index 0 gives 1562, twice the 781 of index 1, while the
                // belt speed itself stays 30.
                Combo(form, "DetectorPitch").SelectedIndex = 2;
                Assert.Equal("520", Box(form, "LineRate").Text);
                Combo(form, "DetectorPitch").SelectedIndex = 0;
                Assert.Equal("1562", Box(form, "LineRate").Text);
                Assert.Equal("640", Box(form, "LineTime").Text);
                Assert.Equal("30", Box(form, "BeltSpeed").Text);
            }
        }

        [Fact]
        public void SwitchedUnitConvertsBeltSpeedAndRecomputes() {
            using (Form1 form = Open(0, 1)) {
                Combo(form, "SpeedUnit").SelectedIndex = 1;
                Assert.Equal("98", Box(form, "BeltSpeed").Text);
                // 777 rather than 781 shows the rate is recomputed from the converted,
                // whole-number speed of 98.
                Assert.Equal("777", Box(form, "LineRate").Text);
                Assert.Equal("1285", Box(form, "LineTime").Text);
                Box(form, "BeltSpeed").Text = "100";
                Combo(form, "SpeedUnit").SelectedIndex = 0;
                Assert.Equal("30", Box(form, "BeltSpeed").Text);
                Assert.Equal("781", Box(form, "LineRate").Text);
            }
        }

        [Fact]
        public void SwitchedUnitLeavesNonNumericBeltSpeed() {
            using (Form1 form = Open(0, 1)) {
                Box(form, "BeltSpeed").Text = "fast";
                Combo(form, "SpeedUnit").SelectedIndex = 1;
                Assert.Equal("fast", Box(form, "BeltSpeed").Text);
            }
        }

        [Fact]
        public void NewWindowRemembersUnitAndPitch() {
            using (Form1 form = Open(1, 2)) {
                Assert.Equal(1, Combo(form, "SpeedUnit").SelectedIndex);
                Assert.Equal(2, Combo(form, "DetectorPitch").SelectedIndex);
                Assert.Equal("100", Box(form, "BeltSpeed").Text);
                Assert.Equal("529", Box(form, "LineRate").Text);
            }
        }
    }
}
