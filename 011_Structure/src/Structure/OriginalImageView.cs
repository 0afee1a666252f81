/*
 * Shows an image in a modal tool window that is built in code, sized to the picture and shrunk to
 * fit the primary screen's working area. ShowDialog creates the form, InitializeComponent adds the
 * picture box and wires the clicks, and MyResize sets the client size. The static fields are
 * shared by these methods, so the order of calls matters. Clicking the image or the form closes
 * the window.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Structure
{
    public static class OriginalImageView
    {
        private static System.Windows.Forms.PictureBox _pbImage;
        private static System.Windows.Forms.Form _form;

        /// <summary>
        /// A null image returns at once, and no window is shown.
        /// </summary>
        public static void ShowDialog(Image img)
        {
            if (img == null)
            {
                return;
            }
            _form = new Form();
            _form.Size = Size.Empty;

            // This must run after _form is created, because it adds the picture box to _form.
            InitializeComponent();
            _pbImage.Image = img;
            MyResize();

            //let us display it!
            _form.StartPosition = FormStartPosition.CenterParent;
            _form.ShowIcon = false;
            _form.ShowInTaskbar = false;
            _form.ShowDialog();
        }

        private static void LargeImageView_Load(object sender, EventArgs e)
        {

        }

        private static void MyResize()
        {
            // AutoSize makes the picture box take the image's own size, so its Right and Bottom
            // give the full extent of the image.
            _pbImage.SizeMode = PictureBoxSizeMode.AutoSize;
            _pbImage.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            var SuggestedFormSize = new Size
                (
                    _pbImage.Right + _pbImage.Margin.Horizontal + _form.Margin.Horizontal, _pbImage.Bottom + _pbImage.Margin.Vertical + _form.Margin.Vertical
                );
            //check if to high or wide
            Boolean isTooBig = false;
            Single screenFits;

            //too high?
            Rectangle screenRect = Screen.PrimaryScreen.WorkingArea;
            // Both dimensions are scaled by the same factor, which keeps the aspect ratio. For
            // example, a working height of 1000 and a suggested height of 2000 give 0.5. The width
            // check then uses the already shrunk size.
            screenFits = (float)screenRect.Height / (float)SuggestedFormSize.Height;
            if (screenFits < 1)
            {
                SuggestedFormSize.Height = (int)(SuggestedFormSize.Height * screenFits);
                SuggestedFormSize.Width = (int)(SuggestedFormSize.Width * screenFits);
                isTooBig = true;
            }
            //and wider (so again it's high?)
            screenFits = (float)Screen.PrimaryScreen.WorkingArea.Width / (float)SuggestedFormSize.Width;
            if (screenFits < 1)
            {
                SuggestedFormSize.Width = (int)(SuggestedFormSize.Width * screenFits);
                SuggestedFormSize.Height = (int)(SuggestedFormSize.Height * screenFits);
                isTooBig = true;
            }

            if (isTooBig)
            {
                // Zoom with all four anchors lets the image scale with the reduced client area and
                // keeps its proportions.
                _pbImage.SizeMode = PictureBoxSizeMode.Zoom;
                _pbImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }

            _form.ClientSize = SuggestedFormSize;
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private static void InitializeComponent()
        {
            _pbImage = new System.Windows.Forms.PictureBox();
            ((ISupportInitialize)(_pbImage)).BeginInit();
            _form.SuspendLayout();
            // 
            // _pbImage
            // 
            _pbImage.Location = new System.Drawing.Point(12, 12);
            _pbImage.Name = "_pbImage";
            _pbImage.Size = new System.Drawing.Size(114, 73);
            _pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _pbImage.TabIndex = 0;

            _pbImage.Click += new EventHandler(MyClick);
            _pbImage.TabStop = false;
            // 
            // _form
            // 
            _form.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            _form.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            _form.ClientSize = new System.Drawing.Size(138, 97);
            _form.Controls.Add(_pbImage);
            _form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            _form.Name = "OriginalImageView";
            _form.Click += new EventHandler(MyClick);
            _form.Load += new System.EventHandler(LargeImageView_Load);

            ((ISupportInitialize)(_pbImage)).EndInit();
            _form.ResumeLayout(false);
            _form.PerformLayout();

        }//form_gen

        /// <summary>
        /// Handles clicks on both the picture box and the form.
        /// </summary>
        private static void MyClick(Object sender, EventArgs e)
        {
            _form.Close();
        }

        
    }//class
}//namespace
