/*
 * Shows the items of the current text capture in a list and lets the user pick one. On load the
 * form takes its title from the assembly, its label from GlobalVariables.ItemDisplayLabel and its
 * entries from GlobalVariables.TextCaptureItem, so both must be set before it is shown. Pressing
 * OK or Enter, or double-clicking an entry, stores the chosen text back in
 * TextCaptureItem.SelectedItem and closes with DialogResult.OK. Cancel or Escape closes with
 * DialogResult.Cancel and leaves SelectedItem as it was.
 */
using System;
using System.Windows.Forms;
using CaltaNor.Library;

namespace CaltaNor
{
    public class FormItemSelection : Form
    {
        #region - Fields -

        private Label labelItem;
        private ListBox listBoxItems;
        private Button buttonOK;
        private Button buttonCancel;

        #endregion

        #region - Constructor -

        /// <summary>
        /// Initializes a new instance of the FormItemSelection class.
        /// </summary>
        public FormItemSelection()
        {
            InitializeComponent();
        }

        #endregion

        #region - Events -

        /// <summary>
        /// Event handler for the FormItemSelection Load event.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void FormItemSelection_Load(object sender, EventArgs e)
        {
            this.Text = Common.AssemblyTitle;
            this.labelItem.Text = GlobalVariables.ItemDisplayLabel;
            this.listBoxItems.Items.AddRange(GlobalVariables.TextCaptureItem.Items.ToArray());
            // Preselecting the first entry lets Enter, routed to OK through AcceptButton, accept
            // it at once; an empty list keeps no selection.
            if (this.listBoxItems.Items.Count > 0) { this.listBoxItems.SelectedIndex = 0; }
        }

        /// <summary>
        /// Event handler for the OK button.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.SelectItem();
        }

        /// <summary>
        /// Event handler for doubleclick on an item.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void listBoxItems_DoubleClick(object sender, EventArgs e)
        {
            this.SelectItem();
        }

        #endregion

        #region - Methods -

        /// <summary>
        /// Take the chosen item as the selected item and close.
        /// </summary>
        private void SelectItem()
        {
            // With nothing selected, the click or double-click does nothing and the dialog stays
            // open.
            if (this.listBoxItems.SelectedItem != null)
            {
                GlobalVariables.TextCaptureItem.SelectedItem = (string)this.listBoxItems.SelectedItem;
                // The caller of ShowDialog reads this result to know that SelectedItem was set.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #endregion

        #region - Designer -

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelItem = new System.Windows.Forms.Label();
            this.listBoxItems = new System.Windows.Forms.ListBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelItem
            // 
            this.labelItem.AutoSize = true;
            this.labelItem.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelItem.ForeColor = System.Drawing.Color.Navy;
            this.labelItem.Location = new System.Drawing.Point(12, 9);
            this.labelItem.Name = "labelItem";
            this.labelItem.Size = new System.Drawing.Size(40, 15);
            this.labelItem.TabIndex = 0;
            // 
            // listBoxItems
            // 
            this.listBoxItems.Location = new System.Drawing.Point(12, 30);
            this.listBoxItems.Name = "listBoxItems";
            this.listBoxItems.Size = new System.Drawing.Size(236, 108);
            this.listBoxItems.TabIndex = 1;
            this.listBoxItems.DoubleClick += new System.EventHandler(this.listBoxItems_DoubleClick);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(92, 146);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(173, 146);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // FormItemSelection
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(260, 181);
            this.Controls.Add(this.labelItem);
            this.Controls.Add(this.listBoxItems);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormItemSelection";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormItemSelection_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
