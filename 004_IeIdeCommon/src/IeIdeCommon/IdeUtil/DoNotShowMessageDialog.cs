/*
 * A fixed-size modal message dialog with OK, an optional Cancel, and a "Do Not Show This Message
 * Again" check box. The constructor builds the controls and sets the caption and message. It then
 * widens the form to fit the message, caption or check box, capped at a third of the working-area
 * width; a message that is too wide wraps onto more lines and the form grows taller. It then
 * centres the buttons and check box in the final width and fixes the size. After the dialog
 * closes, the caller reads DialogResult and DoNotShowAgain.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class DoNotShowMessageBox : Form
    {
        /// <summary>
        /// Padding added to the measured label and check box widths; it is also the label's
        /// starting width in the designer layout.
        /// </summary>
        private const int widthBuffer_ = 50;
        /// <summary>
        /// Left and right margin of the message label when it wraps.
        /// </summary>
        private const int messageLabelBuffer_ = 15;

        private System.ComponentModel.IContainer components;
        private Label messageLabel;
        private CheckBox doNotShowCheckBox;
        private Button okButton;
        private Button cancelButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.messageLabel = new System.Windows.Forms.Label();
            this.doNotShowCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSize = true;
            this.messageLabel.BackColor = System.Drawing.SystemColors.Control;
            this.messageLabel.Location = new System.Drawing.Point(13, 18);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(widthBuffer_, 13);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "Message";
            this.messageLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // doNotShowCheckBox
            // 
            this.doNotShowCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.doNotShowCheckBox.AutoSize = true;
            this.doNotShowCheckBox.Location = new System.Drawing.Point(131, 61);
            this.doNotShowCheckBox.Name = "doNotShowCheckBox";
            this.doNotShowCheckBox.Size = new System.Drawing.Size(189, 17);
            this.doNotShowCheckBox.TabIndex = 1;
            this.doNotShowCheckBox.Text = "Do Not Show This Message Again";
            this.doNotShowCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(147, 91);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(228, 91);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // DoNotShowMessageBox
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(451, 135);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.doNotShowCheckBox);
            this.Controls.Add(this.messageLabel);
            this.Name = "DoNotShowMessageBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The order of these steps matters. Sizing measures the message and caption, so they must
        /// be set first. Centring uses the final client width, so it must follow sizing. Min and
        /// max size are then set to the result, which stops the user from resizing.
        /// </summary>
        public DoNotShowMessageBox(string message, string caption, bool userCanCancel)
        {
            InitializeComponent();
            this.Text = caption;
            messageLabel.Text = message;
            ShowIcon = false;
            ConfigureDialogSize();
            ConfigureControls(userCanCancel);
            this.MaximumSize = this.Size;
            this.MinimumSize = this.Size;
        }

        /// <summary>
        /// With a 1920-pixel working area, the cap is 640. The caption gets 150 extra pixels and
        /// the check box gets widthBuffer_; the larger of the two, capped, is the base width. A
        /// label wider than the cap wraps. For example, labelWidth 1500 gives ceil(1500 / 640) - 1
        /// = 2 extra label heights, added to both the form and the label.
        /// </summary>
        public void ConfigureDialogSize()
        {
            int maxWidthAllowed;
            int width;
            Rectangle screenSize = SystemInformation.WorkingArea;
            maxWidthAllowed = screenSize.Width / 3; // Only allow box to take up 1/3 of screen.

            // Reading Handle creates the window handle if it does not exist yet, so measuring
            // works before the form is shown.
            Graphics foregroundWindow = Graphics.FromHwnd(this.Handle);
            SizeF messageLabelSize = foregroundWindow.MeasureString(messageLabel.Text, messageLabel.Font);
            // Get width necessary for message label.
            int labelWidth = (int)messageLabelSize.Width + widthBuffer_;

            // Get width necessary for caption.
            int captionWidth = (int)foregroundWindow.MeasureString(this.Text, SystemFonts.CaptionFont).Width + 150;

            // Get width necessary for check box.
            int checkWidth = doNotShowCheckBox.Width + widthBuffer_;

            // Width is the greater of captionWidth and checkWidth, but must be single line.
            if (captionWidth > checkWidth)
            {
                width = captionWidth;
            }
            else
            {
                width = checkWidth;
            }
            // Don't make the width larger than max allowed.
            if (width > maxWidthAllowed)
            {
                width = maxWidthAllowed;
            }

            if (labelWidth > maxWidthAllowed) // Label width larger than max width.
            {
                Width = maxWidthAllowed;

                // Make label multi-line.
                messageLabel.AutoSize = false;
                messageLabel.Location = new Point(messageLabelBuffer_, messageLabel.Location.Y);
                messageLabel.Width = ClientRectangle.Width - 2 * messageLabelBuffer_;

                // Get new height.
                int newHeight = (int)(messageLabel.Height * (Math.Ceiling((double)labelWidth / (double)maxWidthAllowed) - 1));

                // Increase height of this to fit new height of messageLabel_.
                Height += (int)newHeight;
                // Increase height of messageLabel_.
                messageLabel.Height += (int)newHeight;
            }
            else
            { // Label width less than or equal to max.
                // When the label fits within the cap, the form takes the largest of the label,
                // caption and check box widths.
                if (labelWidth < width) // Label width less than caption or check width.
                {
                    Width = width;
                }
                else // Label width is widest.
                {
                    Width = labelWidth;
                }
                // Label width is single line, doesn't need to be changed.
            }
        }

        /// <summary>
        /// Centres the button group and the check box in the current client width. With the
        /// designer layout (OK at 147, Cancel at 228, both 75 wide), both buttons span 303 - 147 =
        /// 156 pixels, 81 apart. A client width of 451 puts OK at (451 - 156) / 2 = 147.
        /// </summary>
        public void ConfigureControls(bool userCanCancel)
        {
            cancelButton.Visible = userCanCancel; // If user can't cancel, cancel button shouldn't show up.
            int buttonWidth;

            if (userCanCancel) // Both buttons, distance.
            {
                buttonWidth = (cancelButton.Location.X + cancelButton.Width) - okButton.Location.X;
            }
            else // Only one button.
            {
                buttonWidth = okButton.Width;
            }

            // The gap between the buttons is read before either is moved, so Cancel keeps its
            // offset from OK, even when hidden.
            int buttonDistance = cancelButton.Location.X - okButton.Location.X;
            int newButtonX = (ClientRectangle.Width - buttonWidth) / 2;
            okButton.Location = new Point(newButtonX, okButton.Location.Y);
            cancelButton.Location = new Point(newButtonX + buttonDistance, okButton.Location.Y);

            // Center check box.
            int newCheckX = (ClientRectangle.Width - doNotShowCheckBox.Width) / 2;
            doNotShowCheckBox.Location = new Point(newCheckX, doNotShowCheckBox.Location.Y);
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        public bool DoNotShowAgain
        {
            get
            {
                return doNotShowCheckBox.Checked;
            }
        }
    }
}
