/*
 * Keeps a conveyor belt speed, a line time in microseconds and a line rate in hertz consistent for
 * a chosen detector pitch. Every text edit or selection change runs Recalculate, which branches on
 * the control that raised the event. The edited box stays as typed and the other two are rewritten
 * from it, while unit or pitch changes keep the belt speed and recompute line time and rate. The
 * unit and pitch selections are saved to application settings on each change and read back in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TallXSCalc {
    public class Form1 : Form {

        /// <summary>
        /// Applied to every pitch option before use, so the 0.8 mm option enters the formulas as
        /// 0.64 mm.
        /// </summary>
        private const double mScaleFactor = 0.8;

        public Form1() {
            InitializeComponent();

            // If reading a stored setting throws, the unit falls back to index 0 (meter/minute)
            // and the pitch to index 1 (0.8 mm).
            int speedUnitIndex = 0;
            try {
                speedUnitIndex = (int)TallXSCalc.Properties.Settings.Default["SpeedUnit"];
            } catch {
                speedUnitIndex = 0;
            }
            SpeedUnit.SelectedIndex = speedUnitIndex;

            int pitchIndex = 0;
            try {
                pitchIndex = (int)TallXSCalc.Properties.Settings.Default["DetectorPitch"];
            } catch {
                pitchIndex = 1;
            }
            DetectorPitch.SelectedIndex = pitchIndex;

            // The default speed is written last; its TextChanged runs Recalculate with BeltSpeed
            // as sender, which fills line time and rate from it. 100 ft/min is 30.48 m/min, close
            // to the metric default.
            if (speedUnitIndex == 0) {
                BeltSpeed.Text = "30";
            } else {
                BeltSpeed.Text = "100";
            }
        }

        /// <summary>
        /// Converts the displayed speed into the new unit, saves the choice, then recalculates with
        /// the unit box as sender, which reaches the final branch of Recalculate.
        /// </summary>
        private void SpeedUnit_SelectedIndexChanged(object sender, EventArgs e) {
            double speed = 0;
            try {
                speed = Convert.ToDouble(BeltSpeed.Text);
            } catch {
            }
            // The text still holds the value in the previous unit, so it is converted to the newly
            // chosen one and rounded to a whole number; an empty or unparsable entry is left
            // alone.
            if (speed != 0) {
                // Index 0 means the old text was in feet/minute: 100 becomes 30.48, shown as 30;
                // switching to index 1 turns 30 into 98.4, shown as 98. Writing the text also
                // raises BeltSpeed_TextChanged.
                if (SpeedUnit.SelectedIndex == 0) {
                    BeltSpeed.Text = ((int)Math.Round(0.3048 * speed)).ToString();
                } else if (SpeedUnit.SelectedIndex == 1) {
                    BeltSpeed.Text = ((int)Math.Round(3.280839 * speed)).ToString();
                }
            }
            TallXSCalc.Properties.Settings.Default["SpeedUnit"] = SpeedUnit.SelectedIndex;
            TallXSCalc.Properties.Settings.Default.Save();
            Recalculate(sender);
        }

        /// <summary>
        /// Saves the pitch choice, then recomputes line time and rate from the unchanged belt
        /// speed.
        /// </summary>
        private void DetectorPitch_SelectedIndexChanged(object sender, EventArgs e) {
            TallXSCalc.Properties.Settings.Default["DetectorPitch"] = DetectorPitch.SelectedIndex;
            TallXSCalc.Properties.Settings.Default.Save();
            Recalculate(sender);
        }

        private void BeltSpeed_TextChanged(object sender, EventArgs e) {
            Recalculate(sender);
        }

        private void LineTime_TextChanged(object sender, EventArgs e) {
            Recalculate(sender);
        }

        private void LineRate_TextChanged(object sender, EventArgs e) {
            Recalculate(sender);
        }

        /// <summary>
        /// The sender names the box the user changed; its value is the source, and only the other
        /// boxes are overwritten.
        /// </summary>
        private void Recalculate(object sender) {
            double beltSpeed = 0d;
            double lineTime = 0d;
            double lineRate = 0d;
            // Each box is read on its own and one that does not parse counts as 0; a zero belt
            // speed or line time then gives infinity or NaN below.
            double.TryParse(BeltSpeed.Text, out beltSpeed);
            double.TryParse(LineTime.Text, out lineTime);
            double.TryParse(LineRate.Text, out lineRate);

            // Index 1 gives 0.8 mm and index 2 gives 1.2 mm; any other index, including 0 or -1,
            // keeps 0.4 mm.
            double pitch = 0.4;
            if (DetectorPitch.SelectedIndex == 1) {
                pitch = 0.8;
            } else if (DetectorPitch.SelectedIndex == 2) {
                pitch = 1.2;
            }
            pitch *= mScaleFactor;

            // From here on, belt speed is in millimetres per second, matching the pitch in
            // millimetres.
            beltSpeed = ConvertBeltSpeedToMSec(beltSpeed);

            // Worked example: 30 m/min is 500 mm/s; with the 0.8 mm option the pitch is 0.64 mm.
            // Line time is 0.64 / 500 × 1e6 = 1280 µs, and the rate is 781.25 Hz, shown as 781.
            if (sender == BeltSpeed) {
                lineTime = pitch / beltSpeed * 1e6;
                lineRate = 1e6 / lineTime;
                // Each handler is detached around its write, so the write does not re-enter
                // Recalculate with that box as sender. The int cast truncates rather than rounds.
                LineTime.TextChanged -= LineTime_TextChanged;
                LineTime.Text = ((int)lineTime).ToString();
                LineTime.TextChanged += LineTime_TextChanged;
                LineRate.TextChanged -= LineRate_TextChanged;
                LineRate.Text = ((int)lineRate).ToString();
                LineRate.TextChanged += LineRate_TextChanged;
                return;
            }
            if (sender == LineTime) {
                // Belt speed equals pitch divided by line time in seconds; the line rate is its
                // reciprocal.
                beltSpeed = pitch * 1e6 / lineTime;
                lineRate = 1e6 / lineTime;
                BeltSpeed.TextChanged -= BeltSpeed_TextChanged;
                BeltSpeed.Text = ((int)ConvertBeltSpeedBack(beltSpeed)).ToString();
                BeltSpeed.TextChanged += BeltSpeed_TextChanged;
                LineRate.TextChanged -= LineRate_TextChanged;
                LineRate.Text = ((int)lineRate).ToString();
                LineRate.TextChanged += LineRate_TextChanged;
                return;
            }
            if (sender == LineRate) {
                // A line rate cleared or zeroed while editing leaves the other boxes as they are.
                if (lineRate == 0) {
                    return;
                }
                // Worked example: 781 Hz gives a line time of 1280.4 µs. At 0.64 mm the belt speed
                // is 499.84 mm/s, which is 29.99 m/min, shown as 29 after truncation.
                lineTime = 1e6 / lineRate;
                beltSpeed = pitch * 1e6 / lineTime;
                BeltSpeed.TextChanged -= BeltSpeed_TextChanged;
                BeltSpeed.Text = ((int)ConvertBeltSpeedBack(beltSpeed)).ToString();
                BeltSpeed.TextChanged += BeltSpeed_TextChanged;
                LineTime.TextChanged -= LineTime_TextChanged;
                LineTime.Text = ((int)lineTime).ToString();
                LineTime.TextChanged += LineTime_TextChanged;
                return;
            }

            // Reached when the unit or pitch selection raised the event: the belt speed text is
            // kept and line time and rate follow from it.
            lineTime = pitch / beltSpeed * 1e6;
            lineRate = 1e6 / lineTime;
            LineTime.TextChanged -= LineTime_TextChanged;
            LineTime.Text = ((int)lineTime).ToString();
            LineTime.TextChanged += LineTime_TextChanged;
            LineRate.TextChanged -= LineRate_TextChanged;
            LineRate.Text = ((int)lineRate).ToString();
            LineRate.TextChanged += LineRate_TextChanged;
        }

        /// <summary>
        /// Index 0 treats the input as meters per minute (×1000 / 60); otherwise feet per minute is
        /// first turned into meters with 0.3048. For example, 100 ft/min becomes 508 mm/s.
        /// </summary>
        private double ConvertBeltSpeedToMSec(double beltSpeed) {
            if (SpeedUnit.SelectedIndex == 0) {
                beltSpeed *= 1000d;
                beltSpeed /= 60d;
            } else {
                beltSpeed = beltSpeed * 0.3048 * 1000d;
                beltSpeed /= 60d;
            }
            return beltSpeed;
        }

        /// <summary>
        /// Inverse of ConvertBeltSpeedToMSec for the current unit: millimetres per second × 60 /
        /// 1000 gives meters per minute, and × 3.280839 gives feet per minute.
        /// </summary>
        private double ConvertBeltSpeedBack(double beltSpeed) {
            if (SpeedUnit.SelectedIndex == 0) {
                beltSpeed *= 60d;
                beltSpeed /= 1000d;
            } else {
                beltSpeed *= 60d;
                beltSpeed = beltSpeed * 3.280839 / 1000d;
            }
            return beltSpeed;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.SpeedUnit = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BeltSpeed = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.DetectorPitch = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.LineTime = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.LineRate = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // SpeedUnit
            // 
            this.SpeedUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SpeedUnit.FormattingEnabled = true;
            this.SpeedUnit.Items.AddRange(new object[] {
            "meter/minute",
            "feet/minute"});
            this.SpeedUnit.Location = new System.Drawing.Point(187, 67);
            this.SpeedUnit.Name = "SpeedUnit";
            this.SpeedUnit.Size = new System.Drawing.Size(97, 21);
            this.SpeedUnit.TabIndex = 1;
            this.SpeedUnit.SelectedIndexChanged += new System.EventHandler(this.SpeedUnit_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Belt Speed:";
            // 
            // BeltSpeed
            // 
            this.BeltSpeed.Location = new System.Drawing.Point(96, 67);
            this.BeltSpeed.Name = "BeltSpeed";
            this.BeltSpeed.Size = new System.Drawing.Size(82, 20);
            this.BeltSpeed.TabIndex = 0;
            this.BeltSpeed.TextChanged += new System.EventHandler(this.BeltSpeed_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Detector Pitch:";
            // 
            // DetectorPitch
            // 
            this.DetectorPitch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DetectorPitch.FormattingEnabled = true;
            this.DetectorPitch.Items.AddRange(new object[] {
            "0.4 mm",
            "0.8 mm",
            "1.2 mm"});
            this.DetectorPitch.Location = new System.Drawing.Point(96, 27);
            this.DetectorPitch.Name = "DetectorPitch";
            this.DetectorPitch.Size = new System.Drawing.Size(82, 21);
            this.DetectorPitch.TabIndex = 3;
            this.DetectorPitch.SelectedIndexChanged += new System.EventHandler(this.DetectorPitch_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 150);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Line Time:";
            // 
            // LineTime
            // 
            this.LineTime.Location = new System.Drawing.Point(95, 147);
            this.LineTime.Name = "LineTime";
            this.LineTime.ReadOnly = true;
            this.LineTime.Size = new System.Drawing.Size(83, 20);
            this.LineTime.TabIndex = 3;
            this.LineTime.TextChanged += new System.EventHandler(this.LineTime_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(184, 150);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "µsec";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 110);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Line Rate:";
            // 
            // LineRate
            // 
            this.LineRate.Location = new System.Drawing.Point(95, 107);
            this.LineRate.Name = "LineRate";
            this.LineRate.Size = new System.Drawing.Size(83, 20);
            this.LineRate.TabIndex = 2;
            this.LineRate.TextChanged += new System.EventHandler(this.LineRate_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(184, 110);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(20, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Hz";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 200);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.LineRate);
            this.Controls.Add(this.LineTime);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.BeltSpeed);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.DetectorPitch);
            this.Controls.Add(this.SpeedUnit);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "TallXSCalc";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox SpeedUnit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox BeltSpeed;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox DetectorPitch;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox LineTime;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox LineRate;
        private System.Windows.Forms.Label label6;
    }
}
