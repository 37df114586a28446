/*
 * Word add-in that puts a ribbon tab with a toggle start button and a row of application launch
 * buttons into Word, and shows a task pane for the open documents. Pressing the start button
 * builds one BelnonixWordApplicationViewModel, which keeps a BelnonixWordDocumentViewModel for
 * each tracked document. It then flips the shared toggle state, enables the launch buttons and
 * subscribes to Word and save events. Those handlers keep the document list in step with opening,
 * creating, saving and closing documents, and each change ends in a task pane refresh. Pressing
 * the button again, or closing the last tracked document, unsubscribes the same handlers and
 * clears the list.
 */
using AddinExpress.MSO;
using AddinExpress.WD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using SyreRex.DataObjects;
using SyreRex.Infrastructural;
using SyreRex.Models;
using SyreRex.Properties;
using SyreRex.Services;
using Application = System.Windows.Forms.Application;
using Document = Microsoft.Office.Interop.Word.Document;
using TextBox = System.Windows.Forms.TextBox;
using WordApplication = Microsoft.Office.Interop.Word._Application;

namespace SyreRex 
{
    [
        ProgId("BelnonixWord.AddInModule"), 
        Guid("9F826AC6-5050-412A-81D7-195CB34EBAFF")
    ]
    public class SyreRexModule : AddinExpress.MSO.ADXAddinModule
    {
        #region Properties

        /// <summary>
        /// The as-cast yields null when the host is not a Word application object, so callers that
        /// use it without checking expect to run inside Word.
        /// </summary>
        private WordApplication WordApplication 
        {
            get 
            {
                return HostApplication as WordApplication;
            }
        }

        /// <summary>
        /// Null when the add-in module currently running is not this class.
        /// </summary>
        public static SyreRexModule CurrentInstance => ADXAddinModule.CurrentInstance as SyreRexModule;

        public BelnonixWordApplicationViewModel WordApplicationViewModel => _wordApplicationViewModel;

        #endregion

        #region Fields
        private AddinExpress.MSO.ADXRibbonGroup groupBelnonixStructuralAnalysis;
        private System.Windows.Forms.ImageList imageListLarge;
        private AddinExpress.MSO.ADXRibbonButton _btnAbout;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator1;
        private AddinExpress.MSO.ADXRibbonButton btnHelp;
        private AddinExpress.MSO.ADXRibbonGroup groupHelp;
        private AddinExpress.MSO.ADXRibbonGroup groupStart;
        private AddinExpress.MSO.ADXRibbonButton adxBtn_Start;
        private AddinExpress.WD.ADXWordTaskPanesManager adxTaskPanesManager;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem adxTaskPanesCollection;
        private AddinExpress.MSO.ADXRibbonTab tabBelnonix;
        private AddinExpress.MSO.ADXWordAppEvents adxWordEvents;
        private AddinExpress.MSO.ADXRibbonButtonGroup adxRibbonButtonGroup1;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Filled by CreateRibbonImageList and indexed by the buttonImageId that
        /// InitApplicationButton receives, so it must be filled before any button is made.
        /// </summary>
        private Icon[] _iconList;
        private BelnonixWordApplicationViewModel _wordApplicationViewModel;
        /// <summary>
        /// Mirrors the pressed state of the start button and is flipped only in
        /// ChangeStartButtonState; the launch buttons can be enabled only while it is true.
        /// </summary>
        private bool _isStartButtonToggled;
        /// <summary>
        /// Set after the first start press that finds an open document, and never cleared here; the
        /// document open, new document and selection handlers do nothing until then.
        /// </summary>
        private bool _belnonixAddinStarted;
        /// <summary>
        /// Created lazily by GetSettings and shared through the static field by every instance.
        /// </summary>
        private static ISettingsService _settings;
        /// <summary>
        /// Created on the first state change that finds open documents, then reused, so the save
        /// handlers are attached to and detached from one object.
        /// </summary>
        private WordSaveHandler _wordSaveHandler;
        
        #endregion

        #region Plumbing code

        /// <summary>
        /// Visual styles are enabled before the ribbon controls and task pane are built; the
        /// version caption is set later, in the AddinInitialize handler.
        /// </summary>
        public SyreRexModule()
        {
            Application.EnableVisualStyles();
            InitializeComponent();
            AddinInitialize += WordAddinInitialize;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Clears the selected file in the task pane when the Word selection moves away from that
        /// file's bookmark, so the pane does not keep showing a file the cursor has left.
        /// </summary>
        private void _wordEvents_WindowSelectionChange(object sender, object hostObj)
        {
            if (_belnonixAddinStarted)
            {
                try
                {
                    var currentRange = WordApplicationViewModel.WordApplication.Selection.Range;

                    BelnonixFile selectedFile = WordApplicationViewModel.ActiveDocumentViewModel
                        ?.BelnonixFiles.SelectedItem;
                    
                    if (selectedFile == null) { return; }

                    Bookmark fileBookmark = selectedFile.BelnonixBookmark.Bookmark;
                    if (fileBookmark == null || fileBookmark.Range == null) { return; }

                    var bookmarkRange = fileBookmark.Range;
                    // The selection is treated as having left only when both its start and its end
                    // differ from the bookmark's; if either position matches, the selection is
                    // kept.
                    if (currentRange.Start != bookmarkRange.Start &&
                        currentRange.End != bookmarkRange.End)
                    {
                        WordApplicationViewModel.ActiveDocumentViewModel.BelnonixFiles.SelectedItem = null;
                    }
                }
                catch (COMException) { }
            }
        }

        /// <summary>
        /// Puts the assembly version on a second line of the start button caption, formatted by
        /// VersionDisplayService.
        /// </summary>
        private void WordAddinInitialize(object sender, EventArgs e)
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            adxBtn_Start.Caption = "Belnonix" + Environment.NewLine + VersionDisplayService.VersionDisplay(version);
        }

        private void adxBtnStart_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The view model is built once; later presses reuse it even after a stop, because
            // _belnonixAddinStarted stays true.
            if (!_belnonixAddinStarted)
                InitWordApplicationViewModel();

            // With no document open, the toggle is released and nothing else happens, so
            // _belnonixAddinStarted stays false and the next press builds the view model again.
            if (WordApplicationViewModel.WordApplication.Documents.Count == 0)
            {
                adxBtn_Start.Pressed = false;
                return;
            }

            // After a stop cleared the document list, a new view model is made for the active
            // document, stamped with the assembly version, and its legacy documents are converted.
            if (WordApplicationViewModel.ActiveDocumentViewModel == null)
            {
                WordApplicationViewModel.WordDocumentViewModels
                    .Add(new BelnonixWordDocumentViewModel(WordApplicationViewModel.WordApplication.ActiveDocument)
                    {
                        Version = Assembly.GetExecutingAssembly().GetName().Version.ToString()
                    });
                WordApplicationViewModel.ActiveDocumentViewModel?.TryConvertLegacyDocuments();
            }

            _belnonixAddinStarted = true;

            // The value passed is the state the toggle is about to take: for example, false
            // becomes true in ChangeStartButtonState, and true is passed so events get attached.
            ChangeStateWordAddInApplication(!_isStartButtonToggled);
        }

        private void HandleStateHelpButtons()
        {
        }

        #endregion

        #region Belnonix Applicatons Management

        /// <summary>
        /// Makes sure the temporary folder exists before the view model is built, then runs the
        /// legacy conversion for each document view model the constructor produced.
        /// </summary>
        private void InitWordApplicationViewModel()
        {
            if (!Directory.Exists(FileService.GetTempPathWordAddIn()))
            {
                Directory.CreateDirectory(FileService.GetTempPathWordAddIn());
            }

            _wordApplicationViewModel = new BelnonixWordApplicationViewModel(WordApplication);

            foreach (BelnonixWordDocumentViewModel viewModel in _wordApplicationViewModel.WordDocumentViewModels)
            {
                viewModel.TryConvertLegacyDocuments();
            }
        }

        /// <summary>
        /// Built from the default configuration settings on the first call; later calls return the
        /// same service.
        /// </summary>
        internal static ISettingsService GetSettings()
        {
            if (_settings == null)
            {
                _settings = new SettingsService(SyreRexConfigurationSettings.Default);
            }

            return _settings;
        }

        /// <summary>
        /// Switches the add-in on or off, but only when Word has at least one document; otherwise
        /// the toggle, buttons, events and task pane are left as they are.
        /// </summary>
        private void ChangeStateWordAddInApplication(bool isstarted)
        {
            if (HostApplication is WordApplication hostApplication && hostApplication.Documents.Count != 0)
            {
                // Flips the toggle first, so GetApplicationButtonState below reads the new state.
                ChangeStartButtonState();

                var applications = ApplicationsService.GetBelnonixApplications();
                foreach (var control in groupBelnonixStructuralAnalysis.Controls)
                {
                    if (control is ADXRibbonButton applicationRibbonButton)
                    {
                        // Tag 0 is skipped. A button tagged -1 is also looked up here, but it is
                        // given its final state by the next check, which runs after this one and
                        // overrides it.
                        if (applicationRibbonButton.Tag != 0)
                        {
                            var applicationData = applications.FirstOrDefault(a => a.Id == applicationRibbonButton.Tag);
                            applicationRibbonButton.Enabled = GetApplicationButtonState(applicationData);
                        }

                        // The report and help buttons, tagged -1, follow the start state directly
                        // and need no installed application.
                        if (applicationRibbonButton.Tag == -1)
                        {
                            applicationRibbonButton.Enabled = isstarted;
                        }
                    }
                }

                // One WordSaveHandler is kept, so the unsubscribe branch detaches from the instance
                // the handlers were attached to.
                var wordSaveHandler = _wordSaveHandler ?? (_wordSaveHandler = new WordSaveHandler(WordApplication.Application));

                // The task pane is shown only when the add-in is switched on; the off branch
                // relies on the disabled collection and the refresh below.
                if (isstarted)
                {
                    adxWordEvents.DocumentOpen += adxWordEvents_DocumentOpen;
                    adxWordEvents.NewDocument += adxWordEvents_NewDocument;
                    adxWordEvents.WindowActivate += adxWordEvents_WindowActivate;
                    adxWordEvents.CommandBarsUpdate += adxWordEvents_CommandBarsUpdate;
                    adxWordEvents.ProtectedViewWindowActivate += AdxWordEvents_ProtectedViewWindowActivate;
                    adxWordEvents.WindowActivate += _wordEvents_WindowActivate;
                    adxWordEvents.DocumentBeforeClose += AdxWordEvents_DocumentBeforeClose;
                    adxWordEvents.WindowSelectionChange += _wordEvents_WindowSelectionChange;

                    wordSaveHandler.AfterAutoSaveEvent += wsh_AfterAutoSaveEvent;
                    wordSaveHandler.AfterSaveEvent += wsh_AfterSaveEvent;
                    wordSaveHandler.AfterUiSaveEvent += wsh_AfterUiSaveEvent;
                    adxTaskPanesCollection.ShowTaskPane();
                }
                else
                {
                    // Dropping all document view models means the next start press creates a new
                    // one for the active document.
                    _wordApplicationViewModel.WordDocumentViewModels.Clear();

                    // Each handler attached in the on branch is detached here, so alternating
                    // presses never attach a handler twice.
                    adxWordEvents.DocumentOpen -= adxWordEvents_DocumentOpen;
                    adxWordEvents.NewDocument -= adxWordEvents_NewDocument;
                    adxWordEvents.WindowActivate -= adxWordEvents_WindowActivate;
                    adxWordEvents.CommandBarsUpdate -= adxWordEvents_CommandBarsUpdate;
                    adxWordEvents.ProtectedViewWindowActivate -= AdxWordEvents_ProtectedViewWindowActivate;
                    adxWordEvents.WindowActivate -= _wordEvents_WindowActivate;
                    adxWordEvents.DocumentBeforeClose -= AdxWordEvents_DocumentBeforeClose;
                    adxWordEvents.WindowSelectionChange -= _wordEvents_WindowSelectionChange;

                    wordSaveHandler.AfterAutoSaveEvent -= wsh_AfterAutoSaveEvent;
                    wordSaveHandler.AfterSaveEvent -= wsh_AfterSaveEvent;
                    wordSaveHandler.AfterUiSaveEvent -= wsh_AfterUiSaveEvent;
                }
                RefreshTaskPane();
            }
        }

        private void AdxWordEvents_ProtectedViewWindowActivate(object sender, object pvWindow)
        {
        }

        /// <summary>
        /// A launch button is enabled only while the toggle is on and its application is known and
        /// installed; for example, a tag with no matching application gives false.
        /// </summary>
        private bool GetApplicationButtonState(ApplicationData app)
        {
            if (!_isStartButtonToggled || app == null)
            {
                return false;
            }

           if (!app.IsInstalled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Keeps the toggle flag, the pressed look of the start button and the task pane's Enabled
        /// flag in step.
        /// </summary>
        private void ChangeStartButtonState()
        {
            _isStartButtonToggled = !_isStartButtonToggled;
            this.adxBtn_Start.Pressed = _isStartButtonToggled;
            this.adxTaskPanesCollection.Enabled = _isStartButtonToggled;
        }

        private void AdxWordEvents_DocumentBeforeClose(object sender, ADXHostBeforeActionEventArgs e)
        {
            // Only an unsaved document with temporary files prompts; the question is about the
            // document in e.HostObject, which need not be the active one.
            var closingDocumentViewModel = WordApplicationViewModel.WordDocumentViewModels.FirstOrDefault(d => d.Name == (e.HostObject as Document)?.FullName);
            if (closingDocumentViewModel?.Saved == false &&
                closingDocumentViewModel.ContainsTemporaryFiles)
            {
                if (MessageBox.Show($"Wilt u de tijdelijk opgeslagen rekenbestanden uit de map " +
                                    $"{FileService.GetTempPathWordAddIn()} verwijderd hebben?", "Verwijderen tijdelijke bestanden", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.Yes)
                {
                    closingDocumentViewModel.DeleteTemporaryFiles();
                }
            }
            // The closing document is removed from tracking whether or not the prompt was
            // answered.
            WordApplicationViewModel.RemoveClosingDocumentViewModels(e.HostObject as Document);
            // When the last tracked document closes, the add-in is switched off, which also
            // releases the start button, so the refresh below is skipped.
            if (WordApplicationViewModel.WordDocumentViewModels.Count == 0)
            {
                ChangeStateWordAddInApplication(false);
                return;
            }

            RefreshTaskPane();
        }

        /// <summary>
        /// Only a pane of the NewBelnonixTaskPane type is refreshed; with no current pane instance
        /// nothing happens.
        /// </summary>
        private void RefreshTaskPane()
        {
            if (adxTaskPanesCollection.CurrentTaskPaneInstance is NewBelnonixTaskPane tp)
            {
                tp.Refresh();
            }
        }

        /// <summary>
        /// Runs after a save made through the Word user interface.
        /// </summary>
        private void wsh_AfterUiSaveEvent(Document doc, bool isClosed)
        {
            // Documents are matched by FullName; a document that is not tracked has nothing to
            // copy or update.
            var docViewModel = WordApplicationViewModel.WordDocumentViewModels.FirstOrDefault(d => d.Document.FullName == doc.FullName);
            if (docViewModel == null)
            {
                return;
            }

            // Temporary calculation files are moved into the saved document's folder, and the
            // document is saved again afterwards; the user is told which files moved only when the
            // list is not empty.
            if (docViewModel.ContainsTemporaryFiles)
            {
                List<string> movedFiles = docViewModel.MakeTemporaryFilesPermanent();
                doc.Save();

                if (movedFiles.Count != 0)
                {
                    MessageBox.Show($"De volgende Belnonix rekenbestanden zijn naar de directory van het opgeslagen " +
                                    $"Word document gekopieerd:\n{movedFiles.ListToString()}",
                                    "Gekopieerde bestanden",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                }
            }

            // UpdateVariables reports whether it changed anything, and the document is saved again
            // only in that case.
            if (docViewModel.BelnonixFiles.UpdateVariables())
            {
                doc.Save();
            }

            // Name is updated to the path just saved to, so that the lookup by Name in the
            // before-close handler still finds this document after a save to a new path.
            docViewModel.Name = doc.FullName;
        }

        private void wsh_AfterSaveEvent(Document doc, bool isClosed)
        {

        }

        private void wsh_AfterAutoSaveEvent(Document doc, bool isClosed)
        {
        }

        /// <summary>
        /// Tracks each document opened after the add-in has started, then refreshes the pane and
        /// runs the legacy conversion on the active document view model.
        /// </summary>
        private void adxWordEvents_DocumentOpen(object sender, object hostObj)
        {
            if (_belnonixAddinStarted)
            {
                WordApplicationViewModel.WordDocumentViewModels.Add(new BelnonixWordDocumentViewModel(hostObj as Document));
                RefreshTaskPane();
                WordApplicationViewModel.ActiveDocumentViewModel.TryConvertLegacyDocuments();
            }
        }

        private void adxWordEvents_CommandBarsUpdate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// New documents are tracked like opened ones, but no legacy conversion is run for them.
        /// </summary>
        private void adxWordEvents_NewDocument(object sender, object hostObj)
        {
            if (_belnonixAddinStarted)
            {
                WordApplicationViewModel.WordDocumentViewModels.Add(new BelnonixWordDocumentViewModel(hostObj as Document));
                RefreshTaskPane();
            }
        }

        private void _wordEvents_WindowActivate(object sender, object hostObj, object window)
        {

        }
        #endregion

        #region AddIn Initialization

        /// <summary>
        /// Builds the ribbon tab, the start group and the analysis group, adds the launch buttons
        /// and sets up the task pane. The help group is hidden, and the task pane stays disabled
        /// until the start button is pressed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyreRexModule));
            this.tabBelnonix = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.groupStart = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxBtn_Start = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.groupBelnonixStructuralAnalysis = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxWordEvents = new AddinExpress.MSO.ADXWordAppEvents(this.components);
            this.adxRibbonButtonGroup1 = new AddinExpress.MSO.ADXRibbonButtonGroup(this.components);
            this._btnAbout = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator1 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.btnHelp = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.groupHelp = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxTaskPanesManager = new AddinExpress.WD.ADXWordTaskPanesManager(this.components);
            this.adxTaskPanesCollection = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            // 
            // tabBelnonix
            // 
            this.tabBelnonix.Caption = "Belnonix";
            this.tabBelnonix.Controls.Add(this.groupStart);
            this.tabBelnonix.Controls.Add(this.groupBelnonixStructuralAnalysis);
            this.tabBelnonix.Id = "tabGrip_064a2446f9ef4504a43eb36a13c30899";
            this.tabBelnonix.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // groupStart
            // 
            this.groupStart.Caption = "Start";
            this.groupStart.Controls.Add(this.adxBtn_Start);
            this.groupStart.Id = "adxRibbonGroup_9c112e34ea4046e4ac84b8b7248eae62";
            this.groupStart.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.groupStart.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // adxBtn_Start
            // 
            this.adxBtn_Start.Caption = "Belnonix";
            this.adxBtn_Start.Id = "adxRibbonButton_99b9e03032744d68bbd67edda8902d34";
            this.adxBtn_Start.Image = 15;
            this.adxBtn_Start.ImageList = this.imageListLarge;
            this.adxBtn_Start.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBtn_Start.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxBtn_Start.Size = AddinExpress.MSO.ADXRibbonXControlSize.ADXRibbonXControlSizeLarge;
            this.adxBtn_Start.ToggleButton = true;
            this.adxBtn_Start.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxBtnStart_OnClick);
            // 
            // imageListLarge
            // 
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "about.png");
            this.imageListLarge.Images.SetKeyName(1, "help2.png");
            this.imageListLarge.Images.SetKeyName(2, "Raamwerken.ICO");
            this.imageListLarge.Images.SetKeyName(3, "Liggers.ICO");
            this.imageListLarge.Images.SetKeyName(4, "Balkroosters.ICO");
            this.imageListLarge.Images.SetKeyName(5, "Verbindingen.ICO");
            this.imageListLarge.Images.SetKeyName(6, "Construct.ICO");
            this.imageListLarge.Images.SetKeyName(7, "Kolomwapening.ico");
            this.imageListLarge.Images.SetKeyName(8, "MNKappa.ico");
            this.imageListLarge.Images.SetKeyName(9, "WapeningsTabellen.ico");
            this.imageListLarge.Images.SetKeyName(10, "FunderingenOpStaal.ico");
            this.imageListLarge.Images.SetKeyName(11, "Damwanden.ico");
            this.imageListLarge.Images.SetKeyName(12, "Paalfunderingen.ico");
            this.imageListLarge.Images.SetKeyName(13, "file_edit.gif");
            this.imageListLarge.Images.SetKeyName(14, "Belnonix-2.gif");
            this.imageListLarge.Images.SetKeyName(15, "Belnonix-4.gif");
            // 
            // groupBelnonixStructuralAnalysis
            // 
            this.groupBelnonixStructuralAnalysis.Caption = "Belnonix Structural Analysis";
            this.groupBelnonixStructuralAnalysis.Id = "adxRibbonGroup_6bcefbbb1cd84c2f9685bfc346e1986f";
            this.groupBelnonixStructuralAnalysis.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.groupBelnonixStructuralAnalysis.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            
            this.CreateRibbonImageList();
            this.InitApplicationButtons();
            
            // 
            // adxRibbonButtonGroup1
            // 
            this.adxRibbonButtonGroup1.Id = "adxRibbonButtonGroup_ab376997e8514b33892c9f8af89d53a4";
            this.adxRibbonButtonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // adxRibbonSeparator1
            // 
            this.adxRibbonSeparator1.Id = "adxRibbonSeparator_668eab3af87347d09c81fa81586dae58";
            this.adxRibbonSeparator1.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;

            // 
            // groupHelp
            // 
            this.groupHelp.Caption = "Help";
            this.groupHelp.Controls.Add(this.btnHelp);
            this.groupHelp.Controls.Add(this.adxRibbonSeparator1);
            this.groupHelp.Controls.Add(this._btnAbout);
            this.groupHelp.Id = "adxRibbonGroup_b8c44b12f1a54780ae27f42b032b8e34";
            this.groupHelp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.groupHelp.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.groupHelp.Visible = false;
            // 
            // adxTaskPanesManager
            // 
            this.adxTaskPanesManager.Items.Add(this.adxTaskPanesCollection);
            this.adxTaskPanesManager.SetOwner(this);
            // 
            // adxTaskPanesCollection
            // 
            this.adxTaskPanesCollection.AllowedDropPositions = ((AddinExpress.WD.ADXWordAllowedDropPositions)(((AddinExpress.WD.ADXWordAllowedDropPositions.adxWordDocked_Top | AddinExpress.WD.ADXWordAllowedDropPositions.adxWordDocked_Bottom) 
            | AddinExpress.WD.ADXWordAllowedDropPositions.adxWordDocked_Left) 
            | AddinExpress.WD.ADXWordAllowedDropPositions.adxWordDocked_Right));
            this.adxTaskPanesCollection.AlwaysShowHeader = true;
            this.adxTaskPanesCollection.CloseButton = true;
            this.adxTaskPanesCollection.Enabled = false;
            this.adxTaskPanesCollection.IsDragDropAllowed = true;
            this.adxTaskPanesCollection.Position = AddinExpress.WD.ADXWordTaskPanePosition.adxWordTaskPane_Right;
            this.adxTaskPanesCollection.TaskPaneClassName = "SyreRex.NewBelnonixTaskPane";
            this.adxTaskPanesCollection.UseOfficeThemeForBackground = false;
            // 
            // SyreRexModule
            // 
            this.AddinName = "SyreRex";
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.SyreRex_OnError);
        }

        /// <summary>
        /// Fifteen icons in button order, indices 0 to 14; the first two and the next two entries
        /// repeat the same icon because each application has a plain and a second variant button.
        /// </summary>
        private void CreateRibbonImageList()
        {
            var iconList = new List<Icon>();
            iconList.Add(Resources.Raamwerken);
            iconList.Add(Resources.Raamwerken);
            iconList.Add(Resources.Liggers);
            iconList.Add(Resources.Liggers);
            iconList.Add(Resources.Balkroosters);
            iconList.Add(Resources.Verbindingen);
            iconList.Add(Resources.Construct);
            iconList.Add(Resources.Kolomwapening);
            iconList.Add(Resources.MNKappa);
            iconList.Add(Resources.WapeningsTabellen);
            iconList.Add(Resources.FunderingenOpStaal);
            iconList.Add(Resources.Damwanden);
            iconList.Add(Resources.Paalfunderingen);
            iconList.Add(Resources.Rapport);
            iconList.Add(Resources.Help);

            // The array is read by InitApplicationButton, so this method must run first, as
            // InitializeComponent does.
            this._iconList = iconList.ToArray();
        }

        /// <summary>
        /// Ribbon buttons aanmaken
        /// </summary>
        private void InitApplicationButtons()
        {
            // Each buttonTagId is matched against an application Id when enabling or starting; -1
            // marks the two buttons with their own click handlers.
            InitApplicationButton(
                "Raamwerken",
                buttonImageId: 0,
                buttonTagId: 3);

            InitApplicationButton(
                "Construct Raamwerken",
                buttonImageId: 1,
                buttonTagId: 13);

            InitApplicationButton(
                "Liggers",
                buttonImageId: 2,
                buttonTagId: 1);

            InitApplicationButton(
                "Construct Liggers",
                buttonImageId: 3,
                buttonTagId: 12);

            InitApplicationButton(
                "Balkroosters",
                buttonImageId: 4,
                buttonTagId: 2);

            InitApplicationButton(
                "Verbindingen",
                buttonImageId: 5,
                buttonTagId: 4);

            InitApplicationButton(
                "Construct",
                buttonImageId: 6,
                buttonTagId: 11);

            InitApplicationButton(
                "Kolomwapening",
                buttonImageId: 7,
                buttonTagId: 5);

            InitApplicationButton(
                "MN-Kappa",
                buttonImageId: 8,
                buttonTagId: 6);

            InitApplicationButton(
                "Wapeningstabellen",
                buttonImageId: 9,
                buttonTagId: 7);

            InitApplicationButton(
                "Funderingen op staal",
                buttonImageId: 10,
                buttonTagId: 10);

            InitApplicationButton(
                "Damwanden",
                buttonImageId: 11,
                buttonTagId: 9);

            InitApplicationButton(
                "Paalfunderingen",
                buttonImageId: 12,
                buttonTagId: 8);

            InitApplicationButton(
                "Rapporteer foutmelding",
                buttonImageId: 13,
                buttonTagId: -1,
                click: this.reportProblemButtonClick);

            InitApplicationButton(
                "Help",
                buttonImageId: 14,
                buttonTagId: -1,
                click: this.openHelpButtonClick);
        }

        /// <summary>
        /// Adds one large launch button to the analysis group, disabled until
        /// ChangeStateWordAddInApplication enables it. When no handler is given, clicks go to
        /// applicationButtonClick.
        /// </summary>
        private void InitApplicationButton(string buttonCaption, int buttonImageId, int buttonTagId, Action<object, IRibbonControl, bool> click = null)
        {
            ADXRibbonButton registerButton = new ADXRibbonButton(components);
            registerButton.Caption = buttonCaption;
            // The Id is built from the caption with spaces and hyphens removed, for example
            // "MN-Kappa" gives "adxMNKappaButton", so captions must stay unique for the ids to
            // stay unique.
            registerButton.Id = $"adx{buttonCaption}Button".Replace(" ", "").Replace("-", "");

            // An image index past the end of the icon array leaves the button without a glyph
            // instead of throwing.
            if (buttonImageId < _iconList.Length)
                registerButton.Glyph = _iconList[buttonImageId];

            registerButton.ImageTransparentColor = Color.Transparent;
            registerButton.Ribbons = ADXRibbons.msrWordDocument;
            registerButton.Size = ADXRibbonXControlSize.ADXRibbonXControlSizeLarge;
            registerButton.Tag = buttonTagId;
            registerButton.Enabled = false;

            if (click == null)
            {
                registerButton.OnClick += applicationButtonClick;
            } 
            else
            {
                registerButton.OnClick += new ADXRibbonOnAction_EventHandler(click);
            }
            
            this.groupBelnonixStructuralAnalysis.Controls.Add(registerButton);
        }

        /// <summary>
        /// Returns the designer container, creating one if none exists yet.
        /// </summary>
        public override IContainer GetContainer()
        {
            return components ?? (components = new System.ComponentModel.Container());
        }

        /// <summary>
        /// Called when the assembly is registered for COM and passes the type to the add-in
        /// registration routine; the next method undoes it on unregistration.
        /// </summary>
        [ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            ADXRegister(t);
        }

        [ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }
        #endregion

        private void adxWordEvents_WindowActivate(object sender, object hostObj, object window)
        {

        }

        /// <summary>
        /// Shows the error message, the inner exception and the stack trace in one message box,
        /// with the parts separated by marker lines.
        /// </summary>
        private void SyreRex_OnError(ADXErrorEventArgs e)
        {
            MessageBox.Show(e.ADXError.Message + Environment.NewLine + "####" + Environment.NewLine + e.ADXError.InnerException + Environment.NewLine + "####" + Environment.NewLine + e.ADXError.StackTrace);
        }

        #region Ribbon control events

        /// <summary>
        /// The button's Tag picks the application by Id. A button with no matching application, or
        /// no active document view model, does nothing.
        /// </summary>
        private void applicationButtonClick(object sender, IRibbonControl control, bool pressed)
        {
            if (sender is ADXRibbonButton btn)
            {
                var applicationData = ApplicationsService.GetBelnonixApplications().FirstOrDefault(a => a.Id == btn.Tag);

                if (applicationData != null)
                {
                    WordApplicationViewModel.ActiveDocumentViewModel?.Start(applicationData);
                }
            }
        }

        /// <summary>
        /// Gathers files for the active document through FileCollectService. When that succeeds, a
        /// message about the file on the desktop is shown, and dismissing it with OK opens the
        /// support page.
        /// </summary>
        private void reportProblemButtonClick (object sender, IRibbonControl control, bool pressed)
        {
            var fileCollecter = new FileCollectService(WordApplicationViewModel.ActiveDocumentViewModel);

            if (fileCollecter.Collect())
            {
                if (MessageBox.Show($"Op uw bureaublad is een bestand geplaatst: ProbleemAnalyseBelnonix.zip\nU kunt dit bestand aan " +
                    $"Belnonix toesturen bij het rapporteren van een probleem.\n\nHet bestand kunt u sturen naar support@belnonix.example", 
                    "Rapporteer een probleem", MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    Process.Start("https://www.belnonix.example/rekensoftware/support");
                }
            }
        }

        /// <summary>
        /// The help file is looked up in the add-in's base directory, and nothing is shown when the
        /// file is missing.
        /// </summary>
        private void openHelpButtonClick(object sender, IRibbonControl control, bool pressed)
        {
            string addinPath = CurrentInstance.ADXAppDomain.BaseDirectory + "\\WordAddIn.chm";
            if (File.Exists(addinPath))
            {
                Help.ShowHelp(null, addinPath);
            }
        }

        #endregion
    }
}
