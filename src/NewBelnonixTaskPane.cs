/*
 * Builds a Word task pane that stacks three rows: a hosted WPF top-part container, a hosted WPF
 * drag canvas and an image. Right-clicking the image opens a modal WPF configuration window bound
 * to the module's application configuration view model. On load, and whenever Refresh is called,
 * the top-part container is reloaded.
 */
using SyreRex.Models;
using SyreRex.Views;
using System;
using System.ComponentModel;
using System.Windows;

namespace SyreRex
{
    public class NewBelnonixTaskPane : AddinExpress.WD.ADXWordTaskPane
    {
        private IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox pictureBoxBelnonix;
        private System.Windows.Forms.Integration.ElementHost dragCanvasElementHost;
        private DragCanvasView dragCanvasView1;
        private System.Windows.Forms.Integration.ElementHost elementHostTopPart;
        private TopPartContainer topPartContainer1;

        public NewBelnonixTaskPane()
        {
            InitializeComponent();
            // The menu is attached after InitializeComponent because the picture box exists only
            // from then on.
            this.pictureBoxBelnonix.ContextMenu = new System.Windows.Forms.ContextMenu(
                new System.Windows.Forms.MenuItem[] { new System.Windows.Forms.MenuItem("Configuratie", new EventHandler(contextMenuClick)) }
                );
        }

        private void NewBelnonixTaskPane_Load(object sender, EventArgs e)
        {
            this.Refresh();
        }

        private void contextMenuClick(object sender, EventArgs e)
        {
            // An active document with no model gives an empty document version.
            string activeDocumentVersion = " - Documentversie " + SyreRexModule.CurrentInstance.WordApplicationViewModel.ActiveDocumentViewModel?.Version;
            Window modifyConfiguration = new Window
            {
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                Title = $"Configuratie SyreRex {activeDocumentVersion}",
                Content = new ConfigurationView(),
                DataContext = GetWordApplicationViewModel().ApplicationConfigurationViewModel
            };
            // ShowDialog blocks this handler until the configuration window is closed.
            modifyConfiguration.ShowDialog();
        }

        public void Refresh()
        {
            // Only the top part is reloaded; the drag canvas is left as it is.
            topPartContainer1.Load();
        }

        private static BelnonixWordApplicationViewModel GetWordApplicationViewModel()
        {
            return SyreRexModule.CurrentInstance.WordApplicationViewModel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row 0 takes the height left over by the two fixed rows: with a client height of 795,
        /// that is 795 - 210 - 80 = 505 pixels for the top part.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxBelnonix = new System.Windows.Forms.PictureBox();
            this.dragCanvasElementHost = new System.Windows.Forms.Integration.ElementHost();
            this.dragCanvasView1 = new DragCanvasView();
            this.elementHostTopPart = new System.Windows.Forms.Integration.ElementHost();
            this.topPartContainer1 = new TopPartContainer();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.pictureBoxBelnonix).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxBelnonix, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dragCanvasElementHost, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.elementHostTopPart, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 210F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(360, 795);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pictureBoxBelnonix
            // 
            this.pictureBoxBelnonix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxBelnonix.Image = SyreRex.Properties.Resources.Belnonix;
            this.pictureBoxBelnonix.Location = new System.Drawing.Point(3, 718);
            this.pictureBoxBelnonix.Name = "pictureBoxBelnonix";
            this.pictureBoxBelnonix.Size = new System.Drawing.Size(354, 74);
            this.pictureBoxBelnonix.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxBelnonix.TabIndex = 2;
            this.pictureBoxBelnonix.TabStop = false;
            // 
            // dragCanvasElementHost
            // 
            this.dragCanvasElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dragCanvasElementHost.Location = new System.Drawing.Point(10, 508);
            this.dragCanvasElementHost.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.dragCanvasElementHost.Name = "dragCanvasElementHost";
            this.dragCanvasElementHost.Size = new System.Drawing.Size(340, 204);
            this.dragCanvasElementHost.TabIndex = 3;
            this.dragCanvasElementHost.Child = this.dragCanvasView1;
            // 
            // elementHostTopPart
            // 
            this.elementHostTopPart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHostTopPart.Location = new System.Drawing.Point(3, 3);
            this.elementHostTopPart.Name = "elementHostTopPart";
            this.elementHostTopPart.Size = new System.Drawing.Size(354, 499);
            this.elementHostTopPart.TabIndex = 4;
            this.elementHostTopPart.Child = this.topPartContainer1;
            // 
            // NewBelnonixTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(360, 795);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "NewBelnonixTaskPane";
            this.ShowIcon = false;
            this.Text = "Berekeningen";
            this.Load += new EventHandler(this.NewBelnonixTaskPane_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBoxBelnonix).EndInit();
            this.ResumeLayout(false);
        }
    }
}
