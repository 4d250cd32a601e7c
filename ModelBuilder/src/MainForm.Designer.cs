using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using ModelBuilder.Controls;
using ModelBuilder.Properties;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Linq;
using System.Windows.Forms.DataVisualization.Charting;

namespace ModelBuilder
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Designer-generated layout; chart points here are placeholders replaced at runtime, and
        /// edits belong in the designer, not by hand.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint1 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, "0,0");
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint2 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, "3,0");
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint3 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, "4,0");
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint4 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, "5,0");
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint5 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, "0,0");
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint6 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, "3,0");
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint7 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, "4,0");
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint8 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, "5,0");
            System.Windows.Forms.DataVisualization.Charting.Title title2 = new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea3 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend3 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint9 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint10 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint11 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 4D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint12 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 5D);
            System.Windows.Forms.DataVisualization.Charting.Title title3 = new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea4 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend4 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series4 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title4 = new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea5 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend5 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series5 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint13 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint14 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint15 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 4D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint16 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 5D);
            System.Windows.Forms.DataVisualization.Charting.Series series6 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint17 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint18 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 2D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint19 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint20 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 4D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint21 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(5D, 5D);
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea6 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend6 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series7 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint22 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint23 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint24 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 4D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint25 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 5D);
            System.Windows.Forms.DataVisualization.Charting.Series series8 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint26 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint27 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 2D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint28 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint29 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 4D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint30 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(5D, 5D);
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea7 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend7 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series9 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint31 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint32 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint33 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 4D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint34 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 5D);
            System.Windows.Forms.DataVisualization.Charting.Series series10 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint35 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint36 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 2D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint37 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint38 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 4D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint39 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(5D, 5D);
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea8 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend8 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series11 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint40 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint41 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint42 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 4D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint43 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 5D);
            System.Windows.Forms.DataVisualization.Charting.Series series12 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint44 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(0D, 0D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint45 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 2D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint46 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint47 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(4D, 4D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint48 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(5D, 5D);
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.graphRedrawOnDelay = new System.Windows.Forms.Timer(this.components);
            this.splitter = new System.Windows.Forms.Splitter();
            this.pnlTabPanel = new System.Windows.Forms.Panel();
            this.mnuDeviceViewMenu = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLoadDefaultTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuModelSpectra = new System.Windows.Forms.MenuStrip();
            this.mnuSuggestSpectra = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReferenceValueMenu = new System.Windows.Forms.MenuStrip();
            this.mnuImportReferenceValue = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTrainingSetMenu = new System.Windows.Forms.MenuStrip();
            this.mnuImportTrainingSet = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTransformTrainingSet = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTransformABS = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTransform1DA = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTransform2DA = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTransformCustom = new System.Windows.Forms.ToolStripMenuItem();
            this.tcModel = new System.Windows.Forms.TabControl();
            this.tpBuild = new System.Windows.Forms.TabPage();
            this.lblBuildStatus = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.buildProgress = new System.Windows.Forms.ProgressBar();
            this.tpModelAnalysis = new System.Windows.Forms.TabPage();
            this.lstPrincipleComponents = new System.Windows.Forms.ComboBox();
            this.lstPrincipleComponentsLabel = new System.Windows.Forms.Label();
            this.chkDrawPrincipleComponents = new System.Windows.Forms.CheckBox();
            this.lstPC2 = new System.Windows.Forms.ComboBox();
            this.lstPC1 = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chartWavelengthInfluence = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.copyWavelengthInfluence = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.chartScores = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.copyScoresData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopyScoresData = new System.Windows.Forms.ToolStripMenuItem();
            this.chartRegressionCoefficients = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.copyReCoData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopyReCoData = new System.Windows.Forms.ToolStripMenuItem();
            this.chartPredictionError = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.copyPredictionErrorMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCopyPredicitionErrorToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.chartRMSE = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.copyPCData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyPCsToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.chartRPD = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chartModelLinearity = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chartExplainedVariance = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.lblReferenceValues = new System.Windows.Forms.Label();
            this.cboAnalysisGraph = new System.Windows.Forms.ComboBox();
            this.lblGraph = new System.Windows.Forms.Label();
            this.cboAnalysisReferenceValues = new System.Windows.Forms.ComboBox();
            this.lblPCs = new System.Windows.Forms.Label();
            this.tpTrainingSet = new System.Windows.Forms.TabPage();
            this.gridTrainingSet = new ModelBuilder.Controls.CustomDataGridView();
            this.tpReferenceValues = new System.Windows.Forms.TabPage();
            this.gridReferenceValues = new ModelBuilder.Controls.CustomDataGridView();
            this.tpModelSpectra = new System.Windows.Forms.TabPage();
            this.gridModelSpectra = new ModelBuilder.Controls.CustomDataGridView();
            this.tpDeviceView = new System.Windows.Forms.TabPage();
            this.picPreview = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblUserDefinedText10 = new System.Windows.Forms.Label();
            this.lblNofM = new System.Windows.Forms.Label();
            this.lblUserDefinedText9 = new System.Windows.Forms.Label();
            this.lblUserDefinedText8 = new System.Windows.Forms.Label();
            this.lblUserDefinedText7 = new System.Windows.Forms.Label();
            this.lblUserDefinedText6 = new System.Windows.Forms.Label();
            this.lblUserDefinedText5 = new System.Windows.Forms.Label();
            this.lblUserDefinedText4 = new System.Windows.Forms.Label();
            this.lblUserDefinedText3 = new System.Windows.Forms.Label();
            this.lblUserDefinedText2 = new System.Windows.Forms.Label();
            this.lblUserDefinedText1 = new System.Windows.Forms.Label();
            this.pnlDeviceViewPropertyGrid = new System.Windows.Forms.Panel();
            this.pgScreenElements = new System.Windows.Forms.PropertyGrid();
            this.pnlScreenElements = new System.Windows.Forms.Panel();
            this.mnuDeviceViewScreenElements = new System.Windows.Forms.MenuStrip();
            this.lstScreenElements = new System.Windows.Forms.ToolStripComboBox();
            this.mnuAddScreenElement = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddStaticText = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddProgramVariable = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddRatioIndex = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddRule = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTransformMacro = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveScreenElement = new System.Windows.Forms.ToolStripMenuItem();
            this.tpSearch = new System.Windows.Forms.TabPage();
            this.lblSearchStatus = new System.Windows.Forms.Label();
            this.btnCancelSearch = new System.Windows.Forms.Button();
            this.pbSearchProgress = new System.Windows.Forms.ProgressBar();
            this.saveModelDialog = new System.Windows.Forms.SaveFileDialog();
            this.openModelDialog = new System.Windows.Forms.OpenFileDialog();
            this.mnuToolbar = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBR0 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileBR1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileImportTrainingset = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileImportReferenceValues = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileBR2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wavelengthNotationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetupAdvancedWavelengthNotationValue = new System.Windows.Forms.ToolStripComboBox();
            this.overlaysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.someBigListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.oneIveAlreadyAddedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sugarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.excludedWavelengthsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lstStartWavelength = new System.Windows.Forms.ToolStripComboBox();
            this.endToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lstEndWavelength = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAdvanced = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReleaseNotes = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBuild = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveRow = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuRemoveColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveColumnPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.importTrainingSetDialog = new System.Windows.Forms.OpenFileDialog();
            this.importReferenceValuesDialog = new System.Windows.Forms.OpenFileDialog();
            this.exportModelDialog = new System.Windows.Forms.SaveFileDialog();
            this.pnlWavelengthHunt = new System.Windows.Forms.Panel();
            this.lblExcludedWavelengthsCaption = new System.Windows.Forms.Label();
            this.txtExcludedWavelengths = new System.Windows.Forms.TextBox();
            this.lblReferenceValueContent = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblWavelengthCorrelationR2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.cboHuntingReferenceValues = new System.Windows.Forms.ComboBox();
            this.lblMinimumR2Value = new System.Windows.Forms.Label();
            this.lblMinimumR2 = new System.Windows.Forms.Label();
            this.trkMinimumR2 = new System.Windows.Forms.TrackBar();
            this.splitWavelengthHunt = new System.Windows.Forms.Splitter();
            this.updateReferenceValuesGridAsync = new System.Windows.Forms.Timer(this.components);
            this.graphMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuInvertSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClearSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuResetView = new System.Windows.Forms.ToolStripMenuItem();
            this.errDeviceView = new System.Windows.Forms.ErrorProvider(this.components);
            this.picSpectraGraph = new MultitouchCanvas();
            this.pnlTabPanel.SuspendLayout();
            this.mnuDeviceViewMenu.SuspendLayout();
            this.mnuModelSpectra.SuspendLayout();
            this.mnuReferenceValueMenu.SuspendLayout();
            this.mnuTrainingSetMenu.SuspendLayout();
            this.tcModel.SuspendLayout();
            this.tpBuild.SuspendLayout();
            this.tpModelAnalysis.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartWavelengthInfluence)).BeginInit();
            this.copyWavelengthInfluence.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartScores)).BeginInit();
            this.copyScoresData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartRegressionCoefficients)).BeginInit();
            this.copyReCoData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartPredictionError)).BeginInit();
            this.copyPredictionErrorMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartRMSE)).BeginInit();
            this.copyPCData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartRPD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartModelLinearity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartExplainedVariance)).BeginInit();
            this.tpTrainingSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTrainingSet)).BeginInit();
            this.tpReferenceValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridReferenceValues)).BeginInit();
            this.tpModelSpectra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridModelSpectra)).BeginInit();
            this.tpDeviceView.SuspendLayout();
            this.picPreview.SuspendLayout();
            this.pnlDeviceViewPropertyGrid.SuspendLayout();
            this.pnlScreenElements.SuspendLayout();
            this.mnuDeviceViewScreenElements.SuspendLayout();
            this.tpSearch.SuspendLayout();
            this.mnuToolbar.SuspendLayout();
            this.mnuRemoveRow.SuspendLayout();
            this.mnuRemoveColumnPopup.SuspendLayout();
            this.pnlWavelengthHunt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkMinimumR2)).BeginInit();
            this.graphMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errDeviceView)).BeginInit();
            this.SuspendLayout();
            // 
            // graphRedrawOnDelay
            // 
            this.graphRedrawOnDelay.Interval = 500;
            this.graphRedrawOnDelay.Tick += new System.EventHandler(this.graphRedrawOnDelay_Tick);
            // 
            // splitter
            // 
            this.splitter.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter.Location = new System.Drawing.Point(0, 743);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(2133, 25);
            this.splitter.TabIndex = 19;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
            this.splitter.SizeChanged += new System.EventHandler(this.splitter_SizeChanged);
            // 
            // pnlTabPanel
            // 
            this.pnlTabPanel.BackColor = System.Drawing.SystemColors.Control;
            this.pnlTabPanel.Controls.Add(this.mnuDeviceViewMenu);
            this.pnlTabPanel.Controls.Add(this.mnuModelSpectra);
            this.pnlTabPanel.Controls.Add(this.mnuReferenceValueMenu);
            this.pnlTabPanel.Controls.Add(this.mnuTrainingSetMenu);
            this.pnlTabPanel.Controls.Add(this.tcModel);
            this.pnlTabPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlTabPanel.Location = new System.Drawing.Point(0, 768);
            this.pnlTabPanel.Name = "pnlTabPanel";
            this.pnlTabPanel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.pnlTabPanel.Size = new System.Drawing.Size(2133, 270);
            this.pnlTabPanel.TabIndex = 20;
            // 
            // mnuDeviceViewMenu
            // 
            this.mnuDeviceViewMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mnuDeviceViewMenu.BackColor = System.Drawing.SystemColors.Control;
            this.mnuDeviceViewMenu.Dock = System.Windows.Forms.DockStyle.None;
            this.mnuDeviceViewMenu.Font = new System.Drawing.Font("Segoe UI", 13F);
            this.mnuDeviceViewMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem4});
            this.mnuDeviceViewMenu.Location = new System.Drawing.Point(1906, 3);
            this.mnuDeviceViewMenu.Name = "mnuDeviceViewMenu";
            this.mnuDeviceViewMenu.Size = new System.Drawing.Size(211, 55);
            this.mnuDeviceViewMenu.TabIndex = 16;
            this.mnuDeviceViewMenu.Text = "menuStrip2";
            this.mnuDeviceViewMenu.Visible = false;
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripMenuItem4.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuLoadDefaultTemplate});
            this.toolStripMenuItem4.Image = global::ModelBuilder.Properties.Resources.template;
            this.toolStripMenuItem4.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(203, 51);
            this.toolStripMenuItem4.Text = "Templates";
            // 
            // mnuLoadDefaultTemplate
            // 
            this.mnuLoadDefaultTemplate.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuLoadDefaultTemplate.Name = "mnuLoadDefaultTemplate";
            this.mnuLoadDefaultTemplate.Size = new System.Drawing.Size(282, 76);
            this.mnuLoadDefaultTemplate.Text = "Default";
            this.mnuLoadDefaultTemplate.Click += new System.EventHandler(this.mnuLoadDefaultTemplate_Click);
            // 
            // mnuModelSpectra
            // 
            this.mnuModelSpectra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mnuModelSpectra.BackColor = System.Drawing.SystemColors.Control;
            this.mnuModelSpectra.Dock = System.Windows.Forms.DockStyle.None;
            this.mnuModelSpectra.Font = new System.Drawing.Font("Segoe UI", 13F);
            this.mnuModelSpectra.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSuggestSpectra});
            this.mnuModelSpectra.Location = new System.Drawing.Point(1813, 3);
            this.mnuModelSpectra.Name = "mnuModelSpectra";
            this.mnuModelSpectra.Size = new System.Drawing.Size(304, 55);
            this.mnuModelSpectra.TabIndex = 15;
            this.mnuModelSpectra.Text = "menuStrip2";
            this.mnuModelSpectra.Visible = false;
            // 
            // mnuSuggestSpectra
            // 
            this.mnuSuggestSpectra.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuSuggestSpectra.Image = global::ModelBuilder.Properties.Resources.wand;
            this.mnuSuggestSpectra.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuSuggestSpectra.Name = "mnuSuggestSpectra";
            this.mnuSuggestSpectra.Size = new System.Drawing.Size(296, 51);
            this.mnuSuggestSpectra.Text = "F&ind Correlation";
            this.mnuSuggestSpectra.Visible = true;
            this.mnuSuggestSpectra.Click += new System.EventHandler(this.mnuSuggestSpectra_Click);
            // 
            // mnuReferenceValueMenu
            // 
            this.mnuReferenceValueMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mnuReferenceValueMenu.BackColor = System.Drawing.SystemColors.Control;
            this.mnuReferenceValueMenu.Dock = System.Windows.Forms.DockStyle.None;
            this.mnuReferenceValueMenu.Font = new System.Drawing.Font("Segoe UI", 13F);
            this.mnuReferenceValueMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuImportReferenceValue});
            this.mnuReferenceValueMenu.Location = new System.Drawing.Point(1959, 3);
            this.mnuReferenceValueMenu.Name = "mnuReferenceValueMenu";
            this.mnuReferenceValueMenu.Size = new System.Drawing.Size(161, 55);
            this.mnuReferenceValueMenu.TabIndex = 13;
            this.mnuReferenceValueMenu.Text = "menuStrip2";
            this.mnuReferenceValueMenu.Visible = false;
            // 
            // mnuImportReferenceValue
            // 
            this.mnuImportReferenceValue.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuImportReferenceValue.Image = global::ModelBuilder.Properties.Resources.import1;
            this.mnuImportReferenceValue.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuImportReferenceValue.Name = "mnuImportReferenceValue";
            this.mnuImportReferenceValue.Size = new System.Drawing.Size(153, 51);
            this.mnuImportReferenceValue.Text = "&Import";
            this.mnuImportReferenceValue.Click += new System.EventHandler(this.mnuImportReferenceValue_Click);
            // 
            // mnuTrainingSetMenu
            // 
            this.mnuTrainingSetMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mnuTrainingSetMenu.BackColor = System.Drawing.SystemColors.Control;
            this.mnuTrainingSetMenu.Dock = System.Windows.Forms.DockStyle.None;
            this.mnuTrainingSetMenu.Font = new System.Drawing.Font("Segoe UI", 13F);
            this.mnuTrainingSetMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuImportTrainingSet,
            this.mnuTransformTrainingSet});
            this.mnuTrainingSetMenu.Location = new System.Drawing.Point(1757, 3);
            this.mnuTrainingSetMenu.Name = "mnuTrainingSetMenu";
            this.mnuTrainingSetMenu.Size = new System.Drawing.Size(363, 55);
            this.mnuTrainingSetMenu.TabIndex = 12;
            this.mnuTrainingSetMenu.Text = "menuStrip2";
            // 
            // mnuImportTrainingSet
            // 
            this.mnuImportTrainingSet.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuImportTrainingSet.Image = global::ModelBuilder.Properties.Resources.import1;
            this.mnuImportTrainingSet.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuImportTrainingSet.Name = "mnuImportTrainingSet";
            this.mnuImportTrainingSet.Size = new System.Drawing.Size(153, 51);
            this.mnuImportTrainingSet.Text = "&Import";
            this.mnuImportTrainingSet.Click += new System.EventHandler(this.mnuImportTrainingSet_Click);
            // 
            // mnuTransformTrainingSet
            // 
            this.mnuTransformTrainingSet.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuTransformTrainingSet.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTransformABS,
            this.mnuTransform1DA,
            this.mnuTransform2DA,
            this.mnuTransformCustom});
            this.mnuTransformTrainingSet.Image = global::ModelBuilder.Properties.Resources.spectra;
            this.mnuTransformTrainingSet.Name = "mnuTransformTrainingSet";
            this.mnuTransformTrainingSet.Size = new System.Drawing.Size(202, 51);
            this.mnuTransformTrainingSet.Text = "&Transform";
            // 
            // mnuTransformABS
            // 
            this.mnuTransformABS.Name = "mnuTransformABS";
            this.mnuTransformABS.Size = new System.Drawing.Size(378, 52);
            this.mnuTransformABS.Text = "&Absorbance";
            this.mnuTransformABS.Click += new System.EventHandler(this.mnuTransformSpectra_Click);
            // 
            // mnuTransform1DA
            // 
            this.mnuTransform1DA.Name = "mnuTransform1DA";
            this.mnuTransform1DA.Size = new System.Drawing.Size(378, 52);
            this.mnuTransform1DA.Text = "&First Derivative";
            this.mnuTransform1DA.Click += new System.EventHandler(this.mnuTransformSpectra_Click);
            // 
            // mnuTransform2DA
            // 
            this.mnuTransform2DA.Checked = true;
            this.mnuTransform2DA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuTransform2DA.Name = "mnuTransform2DA";
            this.mnuTransform2DA.Size = new System.Drawing.Size(378, 52);
            this.mnuTransform2DA.Text = "&Second Derivative";
            this.mnuTransform2DA.Click += new System.EventHandler(this.mnuTransformSpectra_Click);
            // 
            // mnuTransformCustom
            // 
            this.mnuTransformCustom.Name = "mnuTransformCustom";
            this.mnuTransformCustom.Size = new System.Drawing.Size(378, 52);
            this.mnuTransformCustom.Text = "&Custom...";
            this.mnuTransformCustom.Click += new System.EventHandler(this.mnuTransformCustom_Click);
            // 
            // tcModel
            // 
            this.tcModel.Controls.Add(this.tpBuild);
            this.tcModel.Controls.Add(this.tpModelAnalysis);
            this.tcModel.Controls.Add(this.tpTrainingSet);
            this.tcModel.Controls.Add(this.tpReferenceValues);
            this.tcModel.Controls.Add(this.tpModelSpectra);
            this.tcModel.Controls.Add(this.tpDeviceView);
            this.tcModel.Controls.Add(this.tpSearch);
            this.tcModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcModel.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.tcModel.Location = new System.Drawing.Point(0, 5);
            this.tcModel.Name = "tcModel";
            this.tcModel.SelectedIndex = 0;
            this.tcModel.Size = new System.Drawing.Size(2133, 265);
            this.tcModel.TabIndex = 7;
            this.tcModel.SelectedIndexChanged += new System.EventHandler(this.tcModel_SelectedIndexChanged);
            this.tcModel.Validating += new System.ComponentModel.CancelEventHandler(this.tcModel_Validating);
            // 
            // tpBuild
            // 
            this.tpBuild.Controls.Add(this.lblBuildStatus);
            this.tpBuild.Controls.Add(this.btnCancel);
            this.tpBuild.Controls.Add(this.buildProgress);
            this.tpBuild.Location = new System.Drawing.Point(8, 64);
            this.tpBuild.Name = "tpBuild";
            this.tpBuild.Size = new System.Drawing.Size(2117, 193);
            this.tpBuild.TabIndex = 7;
            this.tpBuild.Text = "Build Progress";
            this.tpBuild.UseVisualStyleBackColor = true;
            // 
            // lblBuildStatus
            // 
            this.lblBuildStatus.AutoSize = true;
            this.lblBuildStatus.Location = new System.Drawing.Point(28, 71);
            this.lblBuildStatus.Name = "lblBuildStatus";
            this.lblBuildStatus.Size = new System.Drawing.Size(0, 51);
            this.lblBuildStatus.TabIndex = 12;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ForeColor = System.Drawing.Color.Red;
            this.btnCancel.Location = new System.Drawing.Point(1826, 71);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(267, 64);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // buildProgress
            // 
            this.buildProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buildProgress.Location = new System.Drawing.Point(24, 20);
            this.buildProgress.Name = "buildProgress";
            this.buildProgress.Size = new System.Drawing.Size(2069, 36);
            this.buildProgress.TabIndex = 5;
            // 
            // tpModelAnalysis
            // 
            this.tpModelAnalysis.Controls.Add(this.lstPrincipleComponents);
            this.tpModelAnalysis.Controls.Add(this.lstPrincipleComponentsLabel);
            this.tpModelAnalysis.Controls.Add(this.chkDrawPrincipleComponents);
            this.tpModelAnalysis.Controls.Add(this.lstPC2);
            this.tpModelAnalysis.Controls.Add(this.lstPC1);
            this.tpModelAnalysis.Controls.Add(this.panel1);
            this.tpModelAnalysis.Controls.Add(this.lblReferenceValues);
            this.tpModelAnalysis.Controls.Add(this.cboAnalysisGraph);
            this.tpModelAnalysis.Controls.Add(this.lblGraph);
            this.tpModelAnalysis.Controls.Add(this.cboAnalysisReferenceValues);
            this.tpModelAnalysis.Controls.Add(this.lblPCs);
            this.tpModelAnalysis.Location = new System.Drawing.Point(8, 64);
            this.tpModelAnalysis.Name = "tpModelAnalysis";
            this.tpModelAnalysis.Padding = new System.Windows.Forms.Padding(3);
            this.tpModelAnalysis.Size = new System.Drawing.Size(2117, 604);
            this.tpModelAnalysis.TabIndex = 6;
            this.tpModelAnalysis.Text = "Model Performance Analysis";
            this.tpModelAnalysis.UseVisualStyleBackColor = true;
            // 
            // lstPrincipleComponents
            // 
            this.lstPrincipleComponents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstPrincipleComponents.FormattingEnabled = true;
            this.lstPrincipleComponents.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11"});
            this.lstPrincipleComponents.Location = new System.Drawing.Point(16, 304);
            this.lstPrincipleComponents.Name = "lstPrincipleComponents";
            this.lstPrincipleComponents.Size = new System.Drawing.Size(453, 58);
            this.lstPrincipleComponents.TabIndex = 4;
            this.lstPrincipleComponents.Visible = false;
            this.lstPrincipleComponents.SelectedIndexChanged += new System.EventHandler(this.lstPrincipleComponents_SelectedIndexChanged);
            // 
            // lstPrincipleComponentsLabel
            // 
            this.lstPrincipleComponentsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstPrincipleComponentsLabel.AutoSize = true;
            this.lstPrincipleComponentsLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lstPrincipleComponentsLabel.Location = new System.Drawing.Point(16, 261);
            this.lstPrincipleComponentsLabel.Name = "lstPrincipleComponentsLabel";
            this.lstPrincipleComponentsLabel.Size = new System.Drawing.Size(128, 41);
            this.lstPrincipleComponentsLabel.TabIndex = 4;
            this.lstPrincipleComponentsLabel.Text = "# of PCs";
            this.lstPrincipleComponentsLabel.Visible = false;
            // 
            // chkDrawPrincipleComponents
            // 
            this.chkDrawPrincipleComponents.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.chkDrawPrincipleComponents.Location = new System.Drawing.Point(21, 367);
            this.chkDrawPrincipleComponents.Name = "chkDrawPrincipleComponents";
            this.chkDrawPrincipleComponents.Size = new System.Drawing.Size(449, 50);
            this.chkDrawPrincipleComponents.TabIndex = 13;
            this.chkDrawPrincipleComponents.Text = "Draw Principle Components";
            this.chkDrawPrincipleComponents.UseVisualStyleBackColor = true;
            this.chkDrawPrincipleComponents.Visible = false;
            this.chkDrawPrincipleComponents.CheckedChanged += new System.EventHandler(this.chkDrawPrincipleComponents_CheckedChanged);
            // 
            // lstPC2
            // 
            this.lstPC2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstPC2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstPC2.FormattingEnabled = true;
            this.lstPC2.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12"});
            this.lstPC2.Location = new System.Drawing.Point(237, 307);
            this.lstPC2.Name = "lstPC2";
            this.lstPC2.Size = new System.Drawing.Size(232, 58);
            this.lstPC2.TabIndex = 12;
            this.lstPC2.SelectedIndexChanged += new System.EventHandler(this.lstPC1_SelectedIndexChanged);
            // 
            // lstPC1
            // 
            this.lstPC1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstPC1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstPC1.FormattingEnabled = true;
            this.lstPC1.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12"});
            this.lstPC1.Location = new System.Drawing.Point(17, 307);
            this.lstPC1.Name = "lstPC1";
            this.lstPC1.Size = new System.Drawing.Size(214, 58);
            this.lstPC1.TabIndex = 11;
            this.lstPC1.SelectedIndexChanged += new System.EventHandler(this.lstPC1_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.chartWavelengthInfluence);
            this.panel1.Controls.Add(this.chartScores);
            this.panel1.Controls.Add(this.chartRegressionCoefficients);
            this.panel1.Controls.Add(this.chartPredictionError);
            this.panel1.Controls.Add(this.chartRMSE);
            this.panel1.Controls.Add(this.chartRPD);
            this.panel1.Controls.Add(this.chartModelLinearity);
            this.panel1.Controls.Add(this.chartExplainedVariance);
            this.panel1.Location = new System.Drawing.Point(476, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1641, 598);
            this.panel1.TabIndex = 9;
            // 
            // chartWavelengthInfluence
            // 
            chartArea1.AxisX.MajorTickMark.TickMarkStyle = System.Windows.Forms.DataVisualization.Charting.TickMarkStyle.AcrossAxis;
            chartArea1.AxisY.MajorTickMark.TickMarkStyle = System.Windows.Forms.DataVisualization.Charting.TickMarkStyle.AcrossAxis;
            chartArea1.Name = "ChartArea1";
            this.chartWavelengthInfluence.ChartAreas.Add(chartArea1);
            this.chartWavelengthInfluence.ContextMenuStrip = this.copyWavelengthInfluence;
            this.chartWavelengthInfluence.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Name = "Legend1";
            this.chartWavelengthInfluence.Legends.Add(legend1);
            this.chartWavelengthInfluence.Location = new System.Drawing.Point(0, 0);
            this.chartWavelengthInfluence.Name = "chartWavelengthInfluence";
            this.chartWavelengthInfluence.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.EarthTones;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            series1.Points.Add(dataPoint1);
            series1.Points.Add(dataPoint2);
            series1.Points.Add(dataPoint3);
            series1.Points.Add(dataPoint4);
            series1.YValuesPerPoint = 2;
            this.chartWavelengthInfluence.Series.Add(series1);
            this.chartWavelengthInfluence.Size = new System.Drawing.Size(1641, 598);
            this.chartWavelengthInfluence.TabIndex = 12;
            this.chartWavelengthInfluence.Text = "Scores";
            title1.Name = "Title1";
            title1.Text = "Regression Coefficients";
            this.chartWavelengthInfluence.Titles.Add(title1);
            this.chartWavelengthInfluence.MouseLeave += new System.EventHandler(this.chartWavelengthInfluence_MouseLeave);
            this.chartWavelengthInfluence.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartWavelengthInfluence_MouseMove);
            // 
            // copyWavelengthInfluence
            // 
            this.copyWavelengthInfluence.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.copyWavelengthInfluence.Name = "contextMenuStrip1";
            this.copyWavelengthInfluence.Size = new System.Drawing.Size(467, 68);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Font = new System.Drawing.Font("Segoe UI", 16F);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(466, 64);
            this.toolStripMenuItem1.Text = "Copy to clipboard...";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.mnuWavelengthInfluenceContext_Click);
            // 
            // chartScores
            // 
            chartArea2.AxisX.MajorTickMark.TickMarkStyle = System.Windows.Forms.DataVisualization.Charting.TickMarkStyle.AcrossAxis;
            chartArea2.AxisY.MajorTickMark.TickMarkStyle = System.Windows.Forms.DataVisualization.Charting.TickMarkStyle.AcrossAxis;
            chartArea2.Name = "ChartArea1";
            this.chartScores.ChartAreas.Add(chartArea2);
            this.chartScores.ContextMenuStrip = this.copyScoresData;
            this.chartScores.Dock = System.Windows.Forms.DockStyle.Fill;
            legend2.Name = "Legend1";
            this.chartScores.Legends.Add(legend2);
            this.chartScores.Location = new System.Drawing.Point(0, 0);
            this.chartScores.Name = "chartScores";
            this.chartScores.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.EarthTones;
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
            series2.Legend = "Legend1";
            series2.Name = "Series1";
            series2.Points.Add(dataPoint5);
            series2.Points.Add(dataPoint6);
            series2.Points.Add(dataPoint7);
            series2.Points.Add(dataPoint8);
            series2.YValuesPerPoint = 2;
            this.chartScores.Series.Add(series2);
            this.chartScores.Size = new System.Drawing.Size(1641, 598);
            this.chartScores.TabIndex = 10;
            this.chartScores.Text = "Scores";
            title2.Name = "Title1";
            title2.Text = "Regression Coefficients";
            this.chartScores.Titles.Add(title2);
            this.chartScores.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartScores_MouseMove);
            // 
            // copyScoresData
            // 
            this.copyScoresData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopyScoresData});
            this.copyScoresData.Name = "contextMenuStrip1";
            this.copyScoresData.Size = new System.Drawing.Size(467, 68);
            // 
            // mnuCopyScoresData
            // 
            this.mnuCopyScoresData.Font = new System.Drawing.Font("Segoe UI", 16F);
            this.mnuCopyScoresData.Name = "mnuCopyScoresData";
            this.mnuCopyScoresData.Size = new System.Drawing.Size(466, 64);
            this.mnuCopyScoresData.Text = "Copy to clipboard...";
            this.mnuCopyScoresData.Click += new System.EventHandler(this.mnuCopyScoresData_Click);
            // 
            // chartRegressionCoefficients
            // 
            chartArea3.Name = "ChartArea1";
            this.chartRegressionCoefficients.ChartAreas.Add(chartArea3);
            this.chartRegressionCoefficients.ContextMenuStrip = this.copyReCoData;
            this.chartRegressionCoefficients.Dock = System.Windows.Forms.DockStyle.Fill;
            legend3.Name = "Legend1";
            this.chartRegressionCoefficients.Legends.Add(legend3);
            this.chartRegressionCoefficients.Location = new System.Drawing.Point(0, 0);
            this.chartRegressionCoefficients.Name = "chartRegressionCoefficients";
            this.chartRegressionCoefficients.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.EarthTones;
            series3.ChartArea = "ChartArea1";
            series3.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Area;
            series3.Legend = "Legend1";
            series3.Name = "Series1";
            series3.Points.Add(dataPoint9);
            series3.Points.Add(dataPoint10);
            series3.Points.Add(dataPoint11);
            series3.Points.Add(dataPoint12);
            this.chartRegressionCoefficients.Series.Add(series3);
            this.chartRegressionCoefficients.Size = new System.Drawing.Size(1641, 598);
            this.chartRegressionCoefficients.TabIndex = 6;
            this.chartRegressionCoefficients.Text = "chart2";
            title3.Name = "Title1";
            title3.Text = "Regression Coefficients";
            this.chartRegressionCoefficients.Titles.Add(title3);
            this.chartRegressionCoefficients.MouseLeave += new System.EventHandler(this.chartRegressionCoefficients_MouseLeave);
            this.chartRegressionCoefficients.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartRegressionCoefficients_MouseMove);
            // 
            // copyReCoData
            // 
            this.copyReCoData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopyReCoData});
            this.copyReCoData.Name = "contextMenuStrip1";
            this.copyReCoData.Size = new System.Drawing.Size(467, 68);
            // 
            // mnuCopyReCoData
            // 
            this.mnuCopyReCoData.Font = new System.Drawing.Font("Segoe UI", 16F);
            this.mnuCopyReCoData.Name = "mnuCopyReCoData";
            this.mnuCopyReCoData.Size = new System.Drawing.Size(466, 64);
            this.mnuCopyReCoData.Text = "Copy to clipboard...";
            this.mnuCopyReCoData.Click += new System.EventHandler(this.mnuReCoContext_Click);
            // 
            // chartPredictionError
            // 
            chartArea4.Name = "ChartArea1";
            this.chartPredictionError.ChartAreas.Add(chartArea4);
            this.chartPredictionError.ContextMenuStrip = this.copyPredictionErrorMenu;
            this.chartPredictionError.Dock = System.Windows.Forms.DockStyle.Fill;
            legend4.Name = "Legend1";
            this.chartPredictionError.Legends.Add(legend4);
            this.chartPredictionError.Location = new System.Drawing.Point(0, 0);
            this.chartPredictionError.Name = "chartPredictionError";
            series4.ChartArea = "ChartArea1";
            series4.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.ErrorBar;
            series4.Legend = "Legend1";
            series4.Name = "Series1";
            series4.YValuesPerPoint = 6;
            this.chartPredictionError.Series.Add(series4);
            this.chartPredictionError.Size = new System.Drawing.Size(1641, 598);
            this.chartPredictionError.TabIndex = 5;
            this.chartPredictionError.Text = "chart1";
            title4.Name = "Title1";
            title4.Text = "Prediction Error";
            this.chartPredictionError.Titles.Add(title4);
            this.chartPredictionError.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chartPredictionError_MouseClick);
            this.chartPredictionError.MouseLeave += new System.EventHandler(this.chartPredictionError_MouseLeave);
            this.chartPredictionError.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartPredictionError_MouseMove);
            // 
            // copyPredictionErrorMenu
            // 
            this.copyPredictionErrorMenu.Font = new System.Drawing.Font("Segoe UI", 14.25F);
            this.copyPredictionErrorMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCopyPredicitionErrorToClipboard});
            this.copyPredictionErrorMenu.Name = "copyPCData";
            this.copyPredictionErrorMenu.Size = new System.Drawing.Size(426, 60);
            // 
            // menuCopyPredicitionErrorToClipboard
            // 
            this.menuCopyPredicitionErrorToClipboard.Name = "menuCopyPredicitionErrorToClipboard";
            this.menuCopyPredicitionErrorToClipboard.Size = new System.Drawing.Size(425, 56);
            this.menuCopyPredicitionErrorToClipboard.Text = "Copy to clipboard...";
            this.menuCopyPredicitionErrorToClipboard.Click += new System.EventHandler(this.menuCopyPredicitionErrorToClipboard_Click);
            // 
            // chartRMSE
            // 
            chartArea5.Name = "ChartArea1";
            this.chartRMSE.ChartAreas.Add(chartArea5);
            this.chartRMSE.ContextMenuStrip = this.copyPCData;
            this.chartRMSE.Dock = System.Windows.Forms.DockStyle.Fill;
            legend5.Name = "Legend1";
            this.chartRMSE.Legends.Add(legend5);
            this.chartRMSE.Location = new System.Drawing.Point(0, 0);
            this.chartRMSE.Name = "chartRMSE";
            this.chartRMSE.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.SeaGreen;
            series5.ChartArea = "ChartArea1";
            series5.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series5.Legend = "Legend1";
            series5.Name = "Series1";
            series5.Points.Add(dataPoint13);
            series5.Points.Add(dataPoint14);
            series5.Points.Add(dataPoint15);
            series5.Points.Add(dataPoint16);
            series6.ChartArea = "ChartArea1";
            series6.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series6.Legend = "Legend1";
            series6.Name = "Series2";
            series6.Points.Add(dataPoint17);
            series6.Points.Add(dataPoint18);
            series6.Points.Add(dataPoint19);
            series6.Points.Add(dataPoint20);
            series6.Points.Add(dataPoint21);
            this.chartRMSE.Series.Add(series5);
            this.chartRMSE.Series.Add(series6);
            this.chartRMSE.Size = new System.Drawing.Size(1641, 598);
            this.chartRMSE.TabIndex = 3;
            this.chartRMSE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartPCGraphsCommon_MouseDown);
            this.chartRMSE.MouseLeave += new System.EventHandler(this.chartPCGraphsCommon_MouseLeave);
            this.chartRMSE.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartPCGraphsCommon_MouseMove);
            // 
            // copyPCData
            // 
            this.copyPCData.Font = new System.Drawing.Font("Segoe UI", 14.25F);
            this.copyPCData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyPCsToClipboard});
            this.copyPCData.Name = "copyPCData";
            this.copyPCData.Size = new System.Drawing.Size(426, 60);
            // 
            // copyPCsToClipboard
            // 
            this.copyPCsToClipboard.Name = "copyPCsToClipboard";
            this.copyPCsToClipboard.Size = new System.Drawing.Size(425, 56);
            this.copyPCsToClipboard.Text = "Copy to clipboard...";
            this.copyPCsToClipboard.Click += new System.EventHandler(this.copyPCsToClipboard_Click);
            // 
            // chartRPD
            // 
            chartArea6.Name = "ChartArea1";
            this.chartRPD.ChartAreas.Add(chartArea6);
            this.chartRPD.ContextMenuStrip = this.copyPCData;
            this.chartRPD.Dock = System.Windows.Forms.DockStyle.Fill;
            legend6.Name = "Legend1";
            this.chartRPD.Legends.Add(legend6);
            this.chartRPD.Location = new System.Drawing.Point(0, 0);
            this.chartRPD.Name = "chartRPD";
            this.chartRPD.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.SeaGreen;
            series7.ChartArea = "ChartArea1";
            series7.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series7.Legend = "Legend1";
            series7.Name = "Series1";
            series7.Points.Add(dataPoint22);
            series7.Points.Add(dataPoint23);
            series7.Points.Add(dataPoint24);
            series7.Points.Add(dataPoint25);
            series8.ChartArea = "ChartArea1";
            series8.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series8.Legend = "Legend1";
            series8.Name = "Series2";
            series8.Points.Add(dataPoint26);
            series8.Points.Add(dataPoint27);
            series8.Points.Add(dataPoint28);
            series8.Points.Add(dataPoint29);
            series8.Points.Add(dataPoint30);
            this.chartRPD.Series.Add(series7);
            this.chartRPD.Series.Add(series8);
            this.chartRPD.Size = new System.Drawing.Size(1641, 598);
            this.chartRPD.TabIndex = 9;
            this.chartRPD.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartPCGraphsCommon_MouseDown);
            this.chartRPD.MouseLeave += new System.EventHandler(this.chartPCGraphsCommon_MouseLeave);
            this.chartRPD.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartPCGraphsCommon_MouseMove);
            // 
            // chartModelLinearity
            // 
            chartArea7.Name = "ChartArea1";
            this.chartModelLinearity.ChartAreas.Add(chartArea7);
            this.chartModelLinearity.ContextMenuStrip = this.copyPCData;
            this.chartModelLinearity.Dock = System.Windows.Forms.DockStyle.Fill;
            legend7.Name = "Legend1";
            this.chartModelLinearity.Legends.Add(legend7);
            this.chartModelLinearity.Location = new System.Drawing.Point(0, 0);
            this.chartModelLinearity.Name = "chartModelLinearity";
            this.chartModelLinearity.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.SeaGreen;
            series9.ChartArea = "ChartArea1";
            series9.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series9.Legend = "Legend1";
            series9.Name = "Series1";
            series9.Points.Add(dataPoint31);
            series9.Points.Add(dataPoint32);
            series9.Points.Add(dataPoint33);
            series9.Points.Add(dataPoint34);
            series10.ChartArea = "ChartArea1";
            series10.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series10.Legend = "Legend1";
            series10.Name = "Series2";
            series10.Points.Add(dataPoint35);
            series10.Points.Add(dataPoint36);
            series10.Points.Add(dataPoint37);
            series10.Points.Add(dataPoint38);
            series10.Points.Add(dataPoint39);
            this.chartModelLinearity.Series.Add(series9);
            this.chartModelLinearity.Series.Add(series10);
            this.chartModelLinearity.Size = new System.Drawing.Size(1641, 598);
            this.chartModelLinearity.TabIndex = 8;
            this.chartModelLinearity.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartPCGraphsCommon_MouseDown);
            this.chartModelLinearity.MouseLeave += new System.EventHandler(this.chartPCGraphsCommon_MouseLeave);
            this.chartModelLinearity.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartPCGraphsCommon_MouseMove);
            // 
            // chartExplainedVariance
            // 
            chartArea8.Name = "ChartArea1";
            this.chartExplainedVariance.ChartAreas.Add(chartArea8);
            this.chartExplainedVariance.ContextMenuStrip = this.copyPCData;
            this.chartExplainedVariance.Dock = System.Windows.Forms.DockStyle.Fill;
            legend8.Name = "Legend1";
            this.chartExplainedVariance.Legends.Add(legend8);
            this.chartExplainedVariance.Location = new System.Drawing.Point(0, 0);
            this.chartExplainedVariance.Name = "chartExplainedVariance";
            this.chartExplainedVariance.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.SeaGreen;
            series11.ChartArea = "ChartArea1";
            series11.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series11.Legend = "Legend1";
            series11.Name = "Series1";
            series11.Points.Add(dataPoint40);
            series11.Points.Add(dataPoint41);
            series11.Points.Add(dataPoint42);
            series11.Points.Add(dataPoint43);
            series12.ChartArea = "ChartArea1";
            series12.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series12.Legend = "Legend1";
            series12.Name = "Series2";
            series12.Points.Add(dataPoint44);
            series12.Points.Add(dataPoint45);
            series12.Points.Add(dataPoint46);
            series12.Points.Add(dataPoint47);
            series12.Points.Add(dataPoint48);
            this.chartExplainedVariance.Series.Add(series11);
            this.chartExplainedVariance.Series.Add(series12);
            this.chartExplainedVariance.Size = new System.Drawing.Size(1641, 598);
            this.chartExplainedVariance.TabIndex = 7;
            this.chartExplainedVariance.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartPCGraphsCommon_MouseDown);
            this.chartExplainedVariance.MouseLeave += new System.EventHandler(this.chartPCGraphsCommon_MouseLeave);
            this.chartExplainedVariance.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartPCGraphsCommon_MouseMove);
            // 
            // lblReferenceValues
            // 
            this.lblReferenceValues.AutoSize = true;
            this.lblReferenceValues.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReferenceValues.Location = new System.Drawing.Point(17, 18);
            this.lblReferenceValues.Name = "lblReferenceValues";
            this.lblReferenceValues.Size = new System.Drawing.Size(229, 41);
            this.lblReferenceValues.TabIndex = 6;
            this.lblReferenceValues.Text = "Reference Value";
            // 
            // cboAnalysisGraph
            // 
            this.cboAnalysisGraph.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAnalysisGraph.FormattingEnabled = true;
            this.cboAnalysisGraph.Items.AddRange(new object[] {
            "Explained Variance",
            "Root Mean Square Error",
            "Model Linearity",
            "Prediction Error",
            "Regression Coefficients",
            "Error/Deviation Ratio",
            "Scores Plot",
            "Wavelength Influence"});
            this.cboAnalysisGraph.Location = new System.Drawing.Point(17, 186);
            this.cboAnalysisGraph.Name = "cboAnalysisGraph";
            this.cboAnalysisGraph.Size = new System.Drawing.Size(453, 58);
            this.cboAnalysisGraph.TabIndex = 5;
            this.cboAnalysisGraph.SelectedIndexChanged += new System.EventHandler(this.cboGraph_SelectedIndexChanged);
            // 
            // lblGraph
            // 
            this.lblGraph.AutoSize = true;
            this.lblGraph.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGraph.Location = new System.Drawing.Point(17, 141);
            this.lblGraph.Name = "lblGraph";
            this.lblGraph.Size = new System.Drawing.Size(99, 41);
            this.lblGraph.TabIndex = 5;
            this.lblGraph.Text = "Graph";
            // 
            // cboAnalysisReferenceValues
            // 
            this.cboAnalysisReferenceValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAnalysisReferenceValues.FormattingEnabled = true;
            this.cboAnalysisReferenceValues.Items.AddRange(new object[] {
            "DM",
            "TSS"});
            this.cboAnalysisReferenceValues.Location = new System.Drawing.Point(17, 65);
            this.cboAnalysisReferenceValues.Name = "cboAnalysisReferenceValues";
            this.cboAnalysisReferenceValues.Size = new System.Drawing.Size(453, 58);
            this.cboAnalysisReferenceValues.TabIndex = 3;
            this.cboAnalysisReferenceValues.SelectedIndexChanged += new System.EventHandler(this.cboReferenceValues_SelectedIndexChanged);
            // 
            // lblPCs
            // 
            this.lblPCs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPCs.AutoSize = true;
            this.lblPCs.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lblPCs.Location = new System.Drawing.Point(17, 261);
            this.lblPCs.Name = "lblPCs";
            this.lblPCs.Size = new System.Drawing.Size(228, 41);
            this.lblPCs.TabIndex = 10;
            this.lblPCs.Text = "PCs Drawn (X,Y)";
            // 
            // tpTrainingSet
            // 
            this.tpTrainingSet.Controls.Add(this.gridTrainingSet);
            this.tpTrainingSet.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.tpTrainingSet.Location = new System.Drawing.Point(8, 64);
            this.tpTrainingSet.Name = "tpTrainingSet";
            this.tpTrainingSet.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.tpTrainingSet.Size = new System.Drawing.Size(2117, 604);
            this.tpTrainingSet.TabIndex = 0;
            this.tpTrainingSet.Text = "Training Set";
            this.tpTrainingSet.UseVisualStyleBackColor = true;
            // 
            // gridTrainingSet
            // 
            this.gridTrainingSet.AllowUserToResizeColumns = false;
            this.gridTrainingSet.AllowUserToResizeRows = false;
            this.gridTrainingSet.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridTrainingSet.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridTrainingSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridTrainingSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTrainingSet.Location = new System.Drawing.Point(0, 3);
            this.gridTrainingSet.Name = "gridTrainingSet";
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridTrainingSet.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridTrainingSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            this.gridTrainingSet.Size = new System.Drawing.Size(2117, 601);
            this.gridTrainingSet.TabIndex = 11;
            this.gridTrainingSet.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridTrainingSet_CellClick);
            this.gridTrainingSet.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridTrainingSet_CellValidating);
            this.gridTrainingSet.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.gridTrainingSet_RowsRemoved);
            this.gridTrainingSet.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.gridTrainingSet_RowValidating);
            this.gridTrainingSet.SelectionChanged += new System.EventHandler(this.gridTrainingSet_SelectionChanged);
            // 
            // tpReferenceValues
            // 
            this.tpReferenceValues.Controls.Add(this.gridReferenceValues);
            this.tpReferenceValues.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.tpReferenceValues.Location = new System.Drawing.Point(8, 64);
            this.tpReferenceValues.Name = "tpReferenceValues";
            this.tpReferenceValues.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.tpReferenceValues.Size = new System.Drawing.Size(2117, 604);
            this.tpReferenceValues.TabIndex = 1;
            this.tpReferenceValues.Text = "Reference Values  ";
            this.tpReferenceValues.UseVisualStyleBackColor = true;
            // 
            // gridReferenceValues
            // 
            this.gridReferenceValues.AllowUserToResizeRows = false;
            this.gridReferenceValues.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridReferenceValues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridReferenceValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridReferenceValues.Location = new System.Drawing.Point(0, 3);
            this.gridReferenceValues.Name = "gridReferenceValues";
            this.gridReferenceValues.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.gridReferenceValues.Size = new System.Drawing.Size(2117, 601);
            this.gridReferenceValues.TabIndex = 11;
            this.gridReferenceValues.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridReferenceValues_ColumnHeaderMouseDoubleClick);
            this.gridReferenceValues.SelectionChanged += new System.EventHandler(this.gridReferenceValues_SelectionChanged);
            this.gridReferenceValues.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridReferenceValues_KeyDown);
            // 
            // tpModelSpectra
            // 
            this.tpModelSpectra.BackColor = System.Drawing.Color.White;
            this.tpModelSpectra.Controls.Add(this.gridModelSpectra);
            this.tpModelSpectra.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.tpModelSpectra.Location = new System.Drawing.Point(8, 64);
            this.tpModelSpectra.Name = "tpModelSpectra";
            this.tpModelSpectra.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.tpModelSpectra.Size = new System.Drawing.Size(2117, 604);
            this.tpModelSpectra.TabIndex = 5;
            this.tpModelSpectra.Text = "Model Spectra";
            // 
            // gridModelSpectra
            // 
            this.gridModelSpectra.AllowUserToAddRows = false;
            this.gridModelSpectra.AllowUserToDeleteRows = false;
            this.gridModelSpectra.AllowUserToResizeColumns = false;
            this.gridModelSpectra.AllowUserToResizeRows = false;
            this.gridModelSpectra.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridModelSpectra.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridModelSpectra.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridModelSpectra.Location = new System.Drawing.Point(0, 3);
            this.gridModelSpectra.MultiSelect = false;
            this.gridModelSpectra.Name = "gridModelSpectra";
            this.gridModelSpectra.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.gridModelSpectra.Size = new System.Drawing.Size(2117, 601);
            this.gridModelSpectra.TabIndex = 11;
            this.gridModelSpectra.SelectionChanged += new System.EventHandler(this.gridModelSpectra_SelectionChanged);
            // 
            // tpDeviceView
            // 
            this.tpDeviceView.Controls.Add(this.picPreview);
            this.tpDeviceView.Controls.Add(this.pnlDeviceViewPropertyGrid);
            this.tpDeviceView.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.tpDeviceView.Location = new System.Drawing.Point(8, 64);
            this.tpDeviceView.Name = "tpDeviceView";
            this.tpDeviceView.Padding = new System.Windows.Forms.Padding(3);
            this.tpDeviceView.Size = new System.Drawing.Size(2117, 604);
            this.tpDeviceView.TabIndex = 4;
            this.tpDeviceView.Text = "Device View";
            this.tpDeviceView.UseVisualStyleBackColor = true;
            // 
            // picPreview
            // 
            this.picPreview.BackColor = System.Drawing.Color.Black;
            this.picPreview.Controls.Add(this.label2);
            this.picPreview.Controls.Add(this.label1);
            this.picPreview.Controls.Add(this.lblUserDefinedText10);
            this.picPreview.Controls.Add(this.lblNofM);
            this.picPreview.Controls.Add(this.lblUserDefinedText9);
            this.picPreview.Controls.Add(this.lblUserDefinedText8);
            this.picPreview.Controls.Add(this.lblUserDefinedText7);
            this.picPreview.Controls.Add(this.lblUserDefinedText6);
            this.picPreview.Controls.Add(this.lblUserDefinedText5);
            this.picPreview.Controls.Add(this.lblUserDefinedText4);
            this.picPreview.Controls.Add(this.lblUserDefinedText3);
            this.picPreview.Controls.Add(this.lblUserDefinedText2);
            this.picPreview.Controls.Add(this.lblUserDefinedText1);
            this.picPreview.Location = new System.Drawing.Point(875, 14);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(400, 240);
            this.picPreview.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(102, 192);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(279, 21);
            this.label2.TabIndex = 21;
            this.label2.Text = "{Filename}";
            this.label2.Visible = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(25, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(186, 18);
            this.label1.TabIndex = 20;
            this.label1.Text = "Prediction Value Name";
            this.label1.Visible = false;
            // 
            // lblUserDefinedText10
            // 
            this.lblUserDefinedText10.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText10.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText10.Location = new System.Drawing.Point(207, 36);
            this.lblUserDefinedText10.Name = "lblUserDefinedText10";
            this.lblUserDefinedText10.Size = new System.Drawing.Size(174, 21);
            this.lblUserDefinedText10.TabIndex = 19;
            this.lblUserDefinedText10.Text = "{Model Name}";
            this.lblUserDefinedText10.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblUserDefinedText10.Visible = false;
            // 
            // lblNofM
            // 
            this.lblNofM.AutoSize = true;
            this.lblNofM.BackColor = System.Drawing.Color.Black;
            this.lblNofM.ForeColor = System.Drawing.Color.White;
            this.lblNofM.Location = new System.Drawing.Point(241, 12);
            this.lblNofM.Name = "lblNofM";
            this.lblNofM.Size = new System.Drawing.Size(271, 45);
            this.lblNofM.TabIndex = 18;
            this.lblNofM.Text = "123456 of 999999";
            this.lblNofM.Visible = false;
            // 
            // lblUserDefinedText9
            // 
            this.lblUserDefinedText9.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText9.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText9.Location = new System.Drawing.Point(236, 60);
            this.lblUserDefinedText9.Name = "lblUserDefinedText9";
            this.lblUserDefinedText9.Size = new System.Drawing.Size(145, 21);
            this.lblUserDefinedText9.TabIndex = 16;
            this.lblUserDefinedText9.Text = "{Model Fit Score}";
            this.lblUserDefinedText9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblUserDefinedText9.Visible = false;
            // 
            // lblUserDefinedText8
            // 
            this.lblUserDefinedText8.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText8.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText8.Location = new System.Drawing.Point(25, 192);
            this.lblUserDefinedText8.Name = "lblUserDefinedText8";
            this.lblUserDefinedText8.Size = new System.Drawing.Size(82, 21);
            this.lblUserDefinedText8.TabIndex = 15;
            this.lblUserDefinedText8.Text = "Filename: ";
            this.lblUserDefinedText8.Visible = false;
            // 
            // lblUserDefinedText7
            // 
            this.lblUserDefinedText7.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText7.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText7.Location = new System.Drawing.Point(91, 171);
            this.lblUserDefinedText7.Name = "lblUserDefinedText7";
            this.lblUserDefinedText7.Size = new System.Drawing.Size(290, 21);
            this.lblUserDefinedText7.TabIndex = 14;
            this.lblUserDefinedText7.Text = "{File Creation Time}";
            this.lblUserDefinedText7.Visible = false;
            // 
            // lblUserDefinedText6
            // 
            this.lblUserDefinedText6.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText6.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText6.Location = new System.Drawing.Point(25, 150);
            this.lblUserDefinedText6.Name = "lblUserDefinedText6";
            this.lblUserDefinedText6.Size = new System.Drawing.Size(73, 21);
            this.lblUserDefinedText6.TabIndex = 13;
            this.lblUserDefinedText6.Text = "Location: ";
            this.lblUserDefinedText6.Visible = false;
            // 
            // lblUserDefinedText5
            // 
            this.lblUserDefinedText5.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText5.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText5.Location = new System.Drawing.Point(98, 150);
            this.lblUserDefinedText5.Name = "lblUserDefinedText5";
            this.lblUserDefinedText5.Size = new System.Drawing.Size(283, 21);
            this.lblUserDefinedText5.TabIndex = 12;
            this.lblUserDefinedText5.Text = "{GPS Location}";
            this.lblUserDefinedText5.Visible = false;
            // 
            // lblUserDefinedText4
            // 
            this.lblUserDefinedText4.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText4.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText4.Location = new System.Drawing.Point(25, 171);
            this.lblUserDefinedText4.Name = "lblUserDefinedText4";
            this.lblUserDefinedText4.Size = new System.Drawing.Size(73, 21);
            this.lblUserDefinedText4.TabIndex = 11;
            this.lblUserDefinedText4.Text = "Created:";
            this.lblUserDefinedText4.Visible = false;
            // 
            // lblUserDefinedText3
            // 
            this.lblUserDefinedText3.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText3.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText3.Location = new System.Drawing.Point(116, 129);
            this.lblUserDefinedText3.Name = "lblUserDefinedText3";
            this.lblUserDefinedText3.Size = new System.Drawing.Size(265, 21);
            this.lblUserDefinedText3.TabIndex = 10;
            this.lblUserDefinedText3.Text = "1/1";
            this.lblUserDefinedText3.Visible = false;
            // 
            // lblUserDefinedText2
            // 
            this.lblUserDefinedText2.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText2.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText2.Location = new System.Drawing.Point(25, 129);
            this.lblUserDefinedText2.Name = "lblUserDefinedText2";
            this.lblUserDefinedText2.Size = new System.Drawing.Size(105, 21);
            this.lblUserDefinedText2.TabIndex = 9;
            this.lblUserDefinedText2.Text = "Lot/Sample:";
            this.lblUserDefinedText2.Visible = false;
            // 
            // lblUserDefinedText1
            // 
            this.lblUserDefinedText1.BackColor = System.Drawing.Color.Black;
            this.lblUserDefinedText1.Font = new System.Drawing.Font("Arial Narrow", 60F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUserDefinedText1.ForeColor = System.Drawing.Color.White;
            this.lblUserDefinedText1.Location = new System.Drawing.Point(9, 20);
            this.lblUserDefinedText1.Name = "lblUserDefinedText1";
            this.lblUserDefinedText1.Size = new System.Drawing.Size(202, 93);
            this.lblUserDefinedText1.TabIndex = 8;
            this.lblUserDefinedText1.Text = "00.00";
            this.lblUserDefinedText1.Visible = false;
            // 
            // pnlDeviceViewPropertyGrid
            // 
            this.pnlDeviceViewPropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDeviceViewPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDeviceViewPropertyGrid.Controls.Add(this.pgScreenElements);
            this.pnlDeviceViewPropertyGrid.Controls.Add(this.pnlScreenElements);
            this.pnlDeviceViewPropertyGrid.Location = new System.Drawing.Point(18, 14);
            this.pnlDeviceViewPropertyGrid.MaximumSize = new System.Drawing.Size(838, 99999);
            this.pnlDeviceViewPropertyGrid.MinimumSize = new System.Drawing.Size(838, 220);
            this.pnlDeviceViewPropertyGrid.Name = "pnlDeviceViewPropertyGrid";
            this.pnlDeviceViewPropertyGrid.Size = new System.Drawing.Size(838, 655);
            this.pnlDeviceViewPropertyGrid.TabIndex = 7;
            // 
            // pgScreenElements
            // 
            this.pgScreenElements.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.pgScreenElements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgScreenElements.LineColor = System.Drawing.SystemColors.ControlDark;
            this.pgScreenElements.Location = new System.Drawing.Point(0, 50);
            this.pgScreenElements.Name = "pgScreenElements";
            this.pgScreenElements.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.pgScreenElements.Size = new System.Drawing.Size(836, 603);
            this.pgScreenElements.TabIndex = 5;
            this.pgScreenElements.ToolbarVisible = false;
            this.pgScreenElements.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgScreenElements_PropertyValueChanged);
            this.pgScreenElements.SelectedObjectsChanged += new System.EventHandler(this.pgScreenElements_SelectedObjectsChanged);
            this.pgScreenElements.Validating += new System.ComponentModel.CancelEventHandler(this.pgScreenElements_Validating);
            // 
            // pnlScreenElements
            // 
            this.pnlScreenElements.Controls.Add(this.mnuDeviceViewScreenElements);
            this.pnlScreenElements.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlScreenElements.Location = new System.Drawing.Point(0, 0);
            this.pnlScreenElements.Name = "pnlScreenElements";
            this.pnlScreenElements.Size = new System.Drawing.Size(836, 50);
            this.pnlScreenElements.TabIndex = 9;
            // 
            // mnuDeviceViewScreenElements
            // 
            this.mnuDeviceViewScreenElements.AutoSize = false;
            this.mnuDeviceViewScreenElements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mnuDeviceViewScreenElements.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mnuDeviceViewScreenElements.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lstScreenElements,
            this.mnuAddScreenElement,
            this.mnuRemoveScreenElement});
            this.mnuDeviceViewScreenElements.Location = new System.Drawing.Point(0, 0);
            this.mnuDeviceViewScreenElements.Name = "mnuDeviceViewScreenElements";
            this.mnuDeviceViewScreenElements.Size = new System.Drawing.Size(836, 50);
            this.mnuDeviceViewScreenElements.TabIndex = 7;
            this.mnuDeviceViewScreenElements.Text = "menuStrip1";
            // 
            // lstScreenElements
            // 
            this.lstScreenElements.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstScreenElements.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lstScreenElements.Name = "lstScreenElements";
            this.lstScreenElements.Size = new System.Drawing.Size(390, 46);
            this.lstScreenElements.SelectedIndexChanged += new System.EventHandler(this.lstScreenElements_SelectedIndexChanged);
            // 
            // mnuAddScreenElement
            // 
            this.mnuAddScreenElement.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddStaticText,
            this.mnuAddProgramVariable,
            this.mnuAddRatioIndex,
            this.mnuAddRule,
            this.mnuTransformMacro});
            this.mnuAddScreenElement.Name = "mnuAddScreenElement";
            this.mnuAddScreenElement.Size = new System.Drawing.Size(91, 46);
            this.mnuAddScreenElement.Text = "Add";
            // 
            // mnuAddStaticText
            // 
            this.mnuAddStaticText.Name = "mnuAddStaticText";
            this.mnuAddStaticText.Size = new System.Drawing.Size(344, 50);
            this.mnuAddStaticText.Text = "Static Text";
            this.mnuAddStaticText.Click += new System.EventHandler(this.mnuAddStaticText_Click);
            // 
            // mnuAddProgramVariable
            // 
            this.mnuAddProgramVariable.Name = "mnuAddProgramVariable";
            this.mnuAddProgramVariable.Size = new System.Drawing.Size(344, 50);
            this.mnuAddProgramVariable.Text = "Program Variable";
            this.mnuAddProgramVariable.Click += new System.EventHandler(this.mnuAddProgramVariable_Click);
            // 
            // mnuAddRatioIndex
            // 
            this.mnuAddRatioIndex.Name = "mnuAddRatioIndex";
            this.mnuAddRatioIndex.Size = new System.Drawing.Size(344, 50);
            this.mnuAddRatioIndex.Text = "Ratio Index";
            this.mnuAddRatioIndex.Click += new System.EventHandler(this.mnuAddRatioIndex_Click);
            // 
            // mnuAddRule
            // 
            this.mnuAddRule.Name = "mnuAddRule";
            this.mnuAddRule.Size = new System.Drawing.Size(344, 50);
            this.mnuAddRule.Text = "Rule";
            this.mnuAddRule.Click += new System.EventHandler(this.mnuAddRule_Click);
            // 
            // mnuTransformMacro
            // 
            this.mnuTransformMacro.Name = "mnuTransformMacro";
            this.mnuTransformMacro.Size = new System.Drawing.Size(344, 50);
            this.mnuTransformMacro.Text = "Macro";
            this.mnuTransformMacro.Click += new System.EventHandler(this.macroToolStripMenuItem_Click);
            // 
            // mnuRemoveScreenElement
            // 
            this.mnuRemoveScreenElement.Enabled = false;
            this.mnuRemoveScreenElement.Name = "mnuRemoveScreenElement";
            this.mnuRemoveScreenElement.Size = new System.Drawing.Size(146, 46);
            this.mnuRemoveScreenElement.Text = "Remove";
            this.mnuRemoveScreenElement.Click += new System.EventHandler(this.mnuRemoveScreenElement_Click);
            // 
            // tpSearch
            // 
            this.tpSearch.Controls.Add(this.lblSearchStatus);
            this.tpSearch.Controls.Add(this.btnCancelSearch);
            this.tpSearch.Controls.Add(this.pbSearchProgress);
            this.tpSearch.Location = new System.Drawing.Point(8, 64);
            this.tpSearch.Name = "tpSearch";
            this.tpSearch.Padding = new System.Windows.Forms.Padding(3);
            this.tpSearch.Size = new System.Drawing.Size(2117, 604);
            this.tpSearch.TabIndex = 8;
            this.tpSearch.Text = "Searching Model Spectra";
            this.tpSearch.UseVisualStyleBackColor = true;
            // 
            // lblSearchStatus
            // 
            this.lblSearchStatus.AutoSize = true;
            this.lblSearchStatus.Location = new System.Drawing.Point(28, 71);
            this.lblSearchStatus.Name = "lblSearchStatus";
            this.lblSearchStatus.Size = new System.Drawing.Size(0, 51);
            this.lblSearchStatus.TabIndex = 14;
            // 
            // btnCancelSearch
            // 
            this.btnCancelSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelSearch.ForeColor = System.Drawing.Color.Red;
            this.btnCancelSearch.Location = new System.Drawing.Point(1895, 71);
            this.btnCancelSearch.Name = "btnCancelSearch";
            this.btnCancelSearch.Size = new System.Drawing.Size(198, 62);
            this.btnCancelSearch.TabIndex = 13;
            this.btnCancelSearch.Text = "Cancel";
            this.btnCancelSearch.UseVisualStyleBackColor = true;
            this.btnCancelSearch.Click += new System.EventHandler(this.btnCancelSearch_Click);
            // 
            // pbSearchProgress
            // 
            this.pbSearchProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbSearchProgress.Location = new System.Drawing.Point(24, 20);
            this.pbSearchProgress.Name = "pbSearchProgress";
            this.pbSearchProgress.Size = new System.Drawing.Size(2069, 36);
            this.pbSearchProgress.TabIndex = 12;
            // 
            // saveModelDialog
            // 
            this.saveModelDialog.DefaultExt = "modelBuilder";
            this.saveModelDialog.Filter = "Model Builder Files v1.2 and above (*.modelBuilder) | *.modelBuilder " +
                "|Model Builder Files v1.1 and below (*.modelBuilder) | *.modelBuilder";
            // 
            // openModelDialog
            // 
            this.openModelDialog.DefaultExt = "modelBuilder";
            this.openModelDialog.Filter = "Model Builder Files (*.modelBuilder) | *.modelBuilder";
            // 
            // mnuToolbar
            // 
            this.mnuToolbar.Font = new System.Drawing.Font("Segoe UI", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mnuToolbar.ImageScalingSize = new System.Drawing.Size(0, 0);
            this.mnuToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuSetup,
            this.mnuBuild});
            this.mnuToolbar.Location = new System.Drawing.Point(0, 0);
            this.mnuToolbar.Name = "mnuToolbar";
            this.mnuToolbar.Padding = new System.Windows.Forms.Padding(8, 3, 0, 3);
            this.mnuToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.mnuToolbar.Size = new System.Drawing.Size(2133, 96);
            this.mnuToolbar.TabIndex = 18;
            this.mnuToolbar.Tag = " ";
            this.mnuToolbar.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.AutoSize = false;
            this.mnuFile.CheckOnClick = true;
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileNew,
            this.mnuBR0,
            this.mnuFileOpen,
            this.mnuFileBR1,
            this.mnuFileSave,
            this.mnuFileSaveAs,
            this.toolStripMenuItem2,
            this.mnuFileImport,
            this.mnuExport,
            this.mnuFileBR2,
            this.mnuFileExit});
            this.mnuFile.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.mnuFile.Image = ((System.Drawing.Image)(resources.GetObject("mnuFile.Image")));
            this.mnuFile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Alt)));
            this.mnuFile.Size = new System.Drawing.Size(94, 90);
            this.mnuFile.Text = "&File";
            this.mnuFile.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.mnuFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // mnuFileNew
            // 
            this.mnuFileNew.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuFileNew.Name = "mnuFileNew";
            this.mnuFileNew.Size = new System.Drawing.Size(322, 76);
            this.mnuFileNew.Text = "&New";
            this.mnuFileNew.Click += new System.EventHandler(this.mnuFileNew_Click);
            // 
            // mnuBR0
            // 
            this.mnuBR0.Name = "mnuBR0";
            this.mnuBR0.Size = new System.Drawing.Size(319, 6);
            // 
            // mnuFileOpen
            // 
            this.mnuFileOpen.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuFileOpen.Name = "mnuFileOpen";
            this.mnuFileOpen.Size = new System.Drawing.Size(322, 76);
            this.mnuFileOpen.Text = "&Open";
            this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
            // 
            // mnuFileBR1
            // 
            this.mnuFileBR1.Name = "mnuFileBR1";
            this.mnuFileBR1.Size = new System.Drawing.Size(319, 6);
            // 
            // mnuFileSave
            // 
            this.mnuFileSave.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuFileSave.Name = "mnuFileSave";
            this.mnuFileSave.Size = new System.Drawing.Size(322, 76);
            this.mnuFileSave.Text = "&Save";
            this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
            // 
            // mnuFileSaveAs
            // 
            this.mnuFileSaveAs.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuFileSaveAs.Name = "mnuFileSaveAs";
            this.mnuFileSaveAs.Size = new System.Drawing.Size(322, 76);
            this.mnuFileSaveAs.Text = "Save &As...";
            this.mnuFileSaveAs.Click += new System.EventHandler(this.mnuFileSaveAs_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(319, 6);
            // 
            // mnuFileImport
            // 
            this.mnuFileImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileImportTrainingset,
            this.mnuFileImportReferenceValues});
            this.mnuFileImport.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuFileImport.Name = "mnuFileImport";
            this.mnuFileImport.Size = new System.Drawing.Size(322, 76);
            this.mnuFileImport.Text = "Import";
            this.mnuFileImport.Visible = false;
            // 
            // mnuFileImportTrainingset
            // 
            this.mnuFileImportTrainingset.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuFileImportTrainingset.Name = "mnuFileImportTrainingset";
            this.mnuFileImportTrainingset.Size = new System.Drawing.Size(557, 76);
            this.mnuFileImportTrainingset.Text = "Training Set...";
            this.mnuFileImportTrainingset.Click += new System.EventHandler(this.mnuFileImportTrainingset_Click);
            // 
            // mnuFileImportReferenceValues
            // 
            this.mnuFileImportReferenceValues.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuFileImportReferenceValues.Name = "mnuFileImportReferenceValues";
            this.mnuFileImportReferenceValues.Size = new System.Drawing.Size(557, 76);
            this.mnuFileImportReferenceValues.Text = "Reference Values...";
            this.mnuFileImportReferenceValues.Click += new System.EventHandler(this.mnuFileImportReferenceValues_Click);
            // 
            // mnuExport
            // 
            this.mnuExport.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Size = new System.Drawing.Size(322, 76);
            this.mnuExport.Text = "&Export...";
            this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
            // 
            // mnuFileBR2
            // 
            this.mnuFileBR2.Name = "mnuFileBR2";
            this.mnuFileBR2.Size = new System.Drawing.Size(319, 6);
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Size = new System.Drawing.Size(322, 76);
            this.mnuFileExit.Text = "E&xit";
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // mnuSetup
            // 
            this.mnuSetup.AutoSize = false;
            this.mnuSetup.CheckOnClick = true;
            this.mnuSetup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem,
            this.toolStripMenuItem3,
            this.mnuAdvanced});
            this.mnuSetup.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.mnuSetup.Image = ((System.Drawing.Image)(resources.GetObject("mnuSetup.Image")));
            this.mnuSetup.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuSetup.Name = "mnuSetup";
            this.mnuSetup.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Alt)));
            this.mnuSetup.Size = new System.Drawing.Size(94, 90);
            this.mnuSetup.Text = "&Setup";
            this.mnuSetup.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.mnuSetup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wavelengthNotationToolStripMenuItem,
            this.overlaysToolStripMenuItem,
            this.excludedWavelengthsToolStripMenuItem});
            this.viewToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 20F);
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(339, 76);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // wavelengthNotationToolStripMenuItem
            // 
            this.wavelengthNotationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSetupAdvancedWavelengthNotationValue});
            this.wavelengthNotationToolStripMenuItem.Name = "wavelengthNotationToolStripMenuItem";
            this.wavelengthNotationToolStripMenuItem.Size = new System.Drawing.Size(628, 76);
            this.wavelengthNotationToolStripMenuItem.Text = "&Wavelength Notation";
            // 
            // mnuSetupAdvancedWavelengthNotationValue
            // 
            this.mnuSetupAdvancedWavelengthNotationValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuSetupAdvancedWavelengthNotationValue.Font = new System.Drawing.Font("Segoe UI", 20F);
            this.mnuSetupAdvancedWavelengthNotationValue.Items.AddRange(new object[] {
            "nm",
            "cm-1"});
            this.mnuSetupAdvancedWavelengthNotationValue.Name = "mnuSetupAdvancedWavelengthNotationValue";
            this.mnuSetupAdvancedWavelengthNotationValue.Size = new System.Drawing.Size(121, 80);
            this.mnuSetupAdvancedWavelengthNotationValue.SelectedIndexChanged += new System.EventHandler(this.mnuSetupAdvancedWavelengthNotationValue_SelectedIndexChanged);
            // 
            // overlaysToolStripMenuItem
            // 
            this.overlaysToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.toolStripMenuItem7,
            this.oneIveAlreadyAddedToolStripMenuItem,
            this.sugarToolStripMenuItem});
            this.overlaysToolStripMenuItem.Enabled = false;
            this.overlaysToolStripMenuItem.Name = "overlaysToolStripMenuItem";
            this.overlaysToolStripMenuItem.Size = new System.Drawing.Size(628, 76);
            this.overlaysToolStripMenuItem.Text = "Reference Spectra";
            this.overlaysToolStripMenuItem.Visible = false;
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.someBigListToolStripMenuItem});
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Size = new System.Drawing.Size(260, 76);
            this.addToolStripMenuItem.Text = "Add";
            // 
            // someBigListToolStripMenuItem
            // 
            this.someBigListToolStripMenuItem.Name = "someBigListToolStripMenuItem";
            this.someBigListToolStripMenuItem.Size = new System.Drawing.Size(430, 76);
            this.someBigListToolStripMenuItem.Text = "Some big list";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(257, 6);
            // 
            // oneIveAlreadyAddedToolStripMenuItem
            // 
            this.oneIveAlreadyAddedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem});
            this.oneIveAlreadyAddedToolStripMenuItem.Name = "oneIveAlreadyAddedToolStripMenuItem";
            this.oneIveAlreadyAddedToolStripMenuItem.Size = new System.Drawing.Size(260, 76);
            this.oneIveAlreadyAddedToolStripMenuItem.Text = "Water";
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(311, 76);
            this.removeToolStripMenuItem.Text = "Remove";
            // 
            // sugarToolStripMenuItem
            // 
            this.sugarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem1});
            this.sugarToolStripMenuItem.Name = "sugarToolStripMenuItem";
            this.sugarToolStripMenuItem.Size = new System.Drawing.Size(260, 76);
            this.sugarToolStripMenuItem.Text = "Sugar";
            // 
            // removeToolStripMenuItem1
            // 
            this.removeToolStripMenuItem1.Name = "removeToolStripMenuItem1";
            this.removeToolStripMenuItem1.Size = new System.Drawing.Size(311, 76);
            this.removeToolStripMenuItem1.Text = "Remove";
            // 
            // excludedWavelengthsToolStripMenuItem
            // 
            this.excludedWavelengthsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripMenuItem,
            this.endToolStripMenuItem});
            this.excludedWavelengthsToolStripMenuItem.Name = "excludedWavelengthsToolStripMenuItem";
            this.excludedWavelengthsToolStripMenuItem.Size = new System.Drawing.Size(628, 76);
            this.excludedWavelengthsToolStripMenuItem.Text = "Spectra Window";
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lstStartWavelength});
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.Size = new System.Drawing.Size(229, 76);
            this.startToolStripMenuItem.Text = "Start";
            // 
            // lstStartWavelength
            // 
            this.lstStartWavelength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstStartWavelength.Font = new System.Drawing.Font("Segoe UI", 20F);
            this.lstStartWavelength.IntegralHeight = false;
            this.lstStartWavelength.Items.AddRange(new object[] {
            "285",
            "288",
            "291",
            "294",
            "297",
            "300",
            "303",
            "306",
            "309",
            "312",
            "315",
            "318",
            "321",
            "324",
            "327",
            "330",
            "333",
            "336",
            "339",
            "342",
            "345",
            "348",
            "351",
            "354",
            "357",
            "360",
            "363",
            "366",
            "369",
            "372",
            "375",
            "378",
            "381",
            "384",
            "387",
            "390",
            "393",
            "396",
            "399",
            "402",
            "405",
            "408",
            "411",
            "414",
            "417",
            "420",
            "423",
            "426",
            "429",
            "432",
            "435",
            "438",
            "441",
            "444",
            "447",
            "450",
            "453",
            "456",
            "459",
            "462",
            "465",
            "468",
            "471",
            "474",
            "477",
            "480",
            "483",
            "486",
            "489",
            "492",
            "495",
            "498",
            "501",
            "504",
            "507",
            "510",
            "513",
            "516",
            "519",
            "522",
            "525",
            "528",
            "531",
            "534",
            "537",
            "540",
            "543",
            "546",
            "549",
            "552",
            "555",
            "558",
            "561",
            "564",
            "567",
            "570",
            "573",
            "576",
            "579",
            "582",
            "585",
            "588",
            "591",
            "594",
            "597",
            "600",
            "603",
            "606",
            "609",
            "612",
            "615",
            "618",
            "621",
            "624",
            "627",
            "630",
            "633",
            "636",
            "639",
            "642",
            "645",
            "648",
            "651",
            "654",
            "657",
            "660",
            "663",
            "666",
            "669",
            "672",
            "675",
            "678",
            "681",
            "684",
            "687",
            "690",
            "693",
            "696",
            "699",
            "702",
            "705",
            "708",
            "711",
            "714",
            "717",
            "720",
            "723",
            "726",
            "729",
            "732",
            "735",
            "738",
            "741",
            "744",
            "747",
            "750",
            "753",
            "756",
            "759",
            "762",
            "765",
            "768",
            "771",
            "774",
            "777",
            "780",
            "783",
            "786",
            "789",
            "792",
            "795",
            "798",
            "801",
            "804",
            "807",
            "810",
            "813",
            "816",
            "819",
            "822",
            "825",
            "828",
            "831",
            "834",
            "837",
            "840",
            "843",
            "846",
            "849",
            "852",
            "855",
            "858",
            "861",
            "864",
            "867",
            "870",
            "873",
            "876",
            "879",
            "882",
            "885",
            "888",
            "891",
            "894",
            "897",
            "900",
            "903",
            "906",
            "909",
            "912",
            "915",
            "918",
            "921",
            "924",
            "927",
            "930",
            "933",
            "936",
            "939",
            "942",
            "945",
            "948",
            "951",
            "954",
            "957",
            "960",
            "963",
            "966",
            "969",
            "972",
            "975",
            "978",
            "981",
            "984",
            "987",
            "990",
            "993",
            "996",
            "999",
            "1002",
            "1005",
            "1008",
            "1011",
            "1014",
            "1017",
            "1020",
            "1023",
            "1026",
            "1029",
            "1032",
            "1035",
            "1038",
            "1041",
            "1044",
            "1047",
            "1050",
            "1053",
            "1056",
            "1059",
            "1062",
            "1065",
            "1068",
            "1071",
            "1074",
            "1077",
            "1080",
            "1083",
            "1086",
            "1089",
            "1092",
            "1095",
            "1098",
            "1101",
            "1104",
            "1107",
            "1110",
            "1113",
            "1116",
            "1119",
            "1122",
            "1125",
            "1128",
            "1131",
            "1134",
            "1137",
            "1140",
            "1143",
            "1146",
            "1149",
            "1152",
            "1155",
            "1158",
            "1161",
            "1164",
            "1167",
            "1170",
            "1173",
            "1176",
            "1179",
            "1182",
            "1185",
            "1188",
            "1191",
            "1194",
            "1197",
            "1200"});
            this.lstStartWavelength.Name = "lstStartWavelength";
            this.lstStartWavelength.Size = new System.Drawing.Size(121, 80);
            this.lstStartWavelength.SelectedIndexChanged += new System.EventHandler(this.lstStartWavelength_SelectedIndexChanged);
            // 
            // endToolStripMenuItem
            // 
            this.endToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lstEndWavelength});
            this.endToolStripMenuItem.Name = "endToolStripMenuItem";
            this.endToolStripMenuItem.Size = new System.Drawing.Size(229, 76);
            this.endToolStripMenuItem.Text = "End";
            // 
            // lstEndWavelength
            // 
            this.lstEndWavelength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstEndWavelength.Font = new System.Drawing.Font("Segoe UI", 20F);
            this.lstEndWavelength.IntegralHeight = false;
            this.lstEndWavelength.Items.AddRange(new object[] {
            "285",
            "288",
            "291",
            "294",
            "297",
            "300",
            "303",
            "306",
            "309",
            "312",
            "315",
            "318",
            "321",
            "324",
            "327",
            "330",
            "333",
            "336",
            "339",
            "342",
            "345",
            "348",
            "351",
            "354",
            "357",
            "360",
            "363",
            "366",
            "369",
            "372",
            "375",
            "378",
            "381",
            "384",
            "387",
            "390",
            "393",
            "396",
            "399",
            "402",
            "405",
            "408",
            "411",
            "414",
            "417",
            "420",
            "423",
            "426",
            "429",
            "432",
            "435",
            "438",
            "441",
            "444",
            "447",
            "450",
            "453",
            "456",
            "459",
            "462",
            "465",
            "468",
            "471",
            "474",
            "477",
            "480",
            "483",
            "486",
            "489",
            "492",
            "495",
            "498",
            "501",
            "504",
            "507",
            "510",
            "513",
            "516",
            "519",
            "522",
            "525",
            "528",
            "531",
            "534",
            "537",
            "540",
            "543",
            "546",
            "549",
            "552",
            "555",
            "558",
            "561",
            "564",
            "567",
            "570",
            "573",
            "576",
            "579",
            "582",
            "585",
            "588",
            "591",
            "594",
            "597",
            "600",
            "603",
            "606",
            "609",
            "612",
            "615",
            "618",
            "621",
            "624",
            "627",
            "630",
            "633",
            "636",
            "639",
            "642",
            "645",
            "648",
            "651",
            "654",
            "657",
            "660",
            "663",
            "666",
            "669",
            "672",
            "675",
            "678",
            "681",
            "684",
            "687",
            "690",
            "693",
            "696",
            "699",
            "702",
            "705",
            "708",
            "711",
            "714",
            "717",
            "720",
            "723",
            "726",
            "729",
            "732",
            "735",
            "738",
            "741",
            "744",
            "747",
            "750",
            "753",
            "756",
            "759",
            "762",
            "765",
            "768",
            "771",
            "774",
            "777",
            "780",
            "783",
            "786",
            "789",
            "792",
            "795",
            "798",
            "801",
            "804",
            "807",
            "810",
            "813",
            "816",
            "819",
            "822",
            "825",
            "828",
            "831",
            "834",
            "837",
            "840",
            "843",
            "846",
            "849",
            "852",
            "855",
            "858",
            "861",
            "864",
            "867",
            "870",
            "873",
            "876",
            "879",
            "882",
            "885",
            "888",
            "891",
            "894",
            "897",
            "900",
            "903",
            "906",
            "909",
            "912",
            "915",
            "918",
            "921",
            "924",
            "927",
            "930",
            "933",
            "936",
            "939",
            "942",
            "945",
            "948",
            "951",
            "954",
            "957",
            "960",
            "963",
            "966",
            "969",
            "972",
            "975",
            "978",
            "981",
            "984",
            "987",
            "990",
            "993",
            "996",
            "999",
            "1002",
            "1005",
            "1008",
            "1011",
            "1014",
            "1017",
            "1020",
            "1023",
            "1026",
            "1029",
            "1032",
            "1035",
            "1038",
            "1041",
            "1044",
            "1047",
            "1050",
            "1053",
            "1056",
            "1059",
            "1062",
            "1065",
            "1068",
            "1071",
            "1074",
            "1077",
            "1080",
            "1083",
            "1086",
            "1089",
            "1092",
            "1095",
            "1098",
            "1101",
            "1104",
            "1107",
            "1110",
            "1113",
            "1116",
            "1119",
            "1122",
            "1125",
            "1128",
            "1131",
            "1134",
            "1137",
            "1140",
            "1143",
            "1146",
            "1149",
            "1152",
            "1155",
            "1158",
            "1161",
            "1164",
            "1167",
            "1170",
            "1173",
            "1176",
            "1179",
            "1182",
            "1185",
            "1188",
            "1191",
            "1194",
            "1197",
            "1200"});
            this.lstEndWavelength.Name = "lstEndWavelength";
            this.lstEndWavelength.Size = new System.Drawing.Size(121, 80);
            this.lstEndWavelength.SelectedIndexChanged += new System.EventHandler(this.lstEndWavelength_SelectedIndexChanged);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(336, 6);
            // 
            // mnuAdvanced
            // 
            this.mnuAdvanced.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCheckForUpdates,
            this.mnuReleaseNotes});
            this.mnuAdvanced.Font = new System.Drawing.Font("Segoe UI", 20.25F);
            this.mnuAdvanced.Name = "mnuAdvanced";
            this.mnuAdvanced.Size = new System.Drawing.Size(339, 76);
            this.mnuAdvanced.Text = "&Advanced";
            // 
            // mnuCheckForUpdates
            // 
            this.mnuCheckForUpdates.Name = "mnuCheckForUpdates";
            this.mnuCheckForUpdates.Size = new System.Drawing.Size(595, 76);
            this.mnuCheckForUpdates.Text = "&Check for Updates...";
            this.mnuCheckForUpdates.Click += new System.EventHandler(this.mnuCheckForUpdates_Click);
            // 
            // mnuReleaseNotes
            // 
            this.mnuReleaseNotes.Name = "mnuReleaseNotes";
            this.mnuReleaseNotes.Size = new System.Drawing.Size(595, 76);
            this.mnuReleaseNotes.Text = "&Release Notes...";
            this.mnuReleaseNotes.Click += new System.EventHandler(this.mnuReleaseNotes_Click);
            // 
            // mnuBuild
            // 
            this.mnuBuild.AutoSize = false;
            this.mnuBuild.CheckOnClick = true;
            this.mnuBuild.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.mnuBuild.Image = ((System.Drawing.Image)(resources.GetObject("mnuBuild.Image")));
            this.mnuBuild.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuBuild.Name = "mnuBuild";
            this.mnuBuild.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Alt)));
            this.mnuBuild.Size = new System.Drawing.Size(94, 90);
            this.mnuBuild.Text = "&Build";
            this.mnuBuild.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.mnuBuild.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.mnuBuild.Click += new System.EventHandler(this.mnuBuild_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(320, 56);
            this.toolStripMenuItem6.Text = "Remove Row";
            // 
            // mnuRemoveRow
            // 
            this.mnuRemoveRow.Font = new System.Drawing.Font("Segoe UI", 14.25F);
            this.mnuRemoveRow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem6});
            this.mnuRemoveRow.Name = "mnuRemoveColumn";
            this.mnuRemoveRow.Size = new System.Drawing.Size(321, 60);
            // 
            // mnuRemoveColumn
            // 
            this.mnuRemoveColumn.Name = "mnuRemoveColumn";
            this.mnuRemoveColumn.Size = new System.Drawing.Size(82, 22);
            // 
            // mnuRemoveColumnPopup
            // 
            this.mnuRemoveColumnPopup.Font = new System.Drawing.Font("Segoe UI", 14.25F);
            this.mnuRemoveColumnPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRemoveColumn});
            this.mnuRemoveColumnPopup.Name = "mnuRemoveColumn";
            this.mnuRemoveColumnPopup.Size = new System.Drawing.Size(83, 26);
            // 
            // importTrainingSetDialog
            // 
            this.importTrainingSetDialog.DefaultExt = "f750ts";
            this.importTrainingSetDialog.Filter = "F750 Training Set (*.f750ts) | *.f750ts";
            this.importTrainingSetDialog.Multiselect = true;
            // 
            // importReferenceValuesDialog
            // 
            this.importReferenceValuesDialog.Filter = "Comma Seperated Reference Values (*.CSV; *.txt) | *.CSV; *.txt";
            // 
            // exportModelDialog
            // 
            this.exportModelDialog.DefaultExt = "model";
            this.exportModelDialog.Filter = "CSV File (*.csv)|*.csv";
            // 
            // pnlWavelengthHunt
            // 
            this.pnlWavelengthHunt.BackColor = System.Drawing.Color.White;
            this.pnlWavelengthHunt.Controls.Add(this.lblExcludedWavelengthsCaption);
            this.pnlWavelengthHunt.Controls.Add(this.txtExcludedWavelengths);
            this.pnlWavelengthHunt.Controls.Add(this.lblReferenceValueContent);
            this.pnlWavelengthHunt.Controls.Add(this.panel4);
            this.pnlWavelengthHunt.Controls.Add(this.lblWavelengthCorrelationR2);
            this.pnlWavelengthHunt.Controls.Add(this.panel3);
            this.pnlWavelengthHunt.Controls.Add(this.label3);
            this.pnlWavelengthHunt.Controls.Add(this.cboHuntingReferenceValues);
            this.pnlWavelengthHunt.Controls.Add(this.lblMinimumR2Value);
            this.pnlWavelengthHunt.Controls.Add(this.lblMinimumR2);
            this.pnlWavelengthHunt.Controls.Add(this.trkMinimumR2);
            this.pnlWavelengthHunt.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlWavelengthHunt.Location = new System.Drawing.Point(1834, 96);
            this.pnlWavelengthHunt.MaximumSize = new System.Drawing.Size(500, 0);
            this.pnlWavelengthHunt.Name = "pnlWavelengthHunt";
            this.pnlWavelengthHunt.Size = new System.Drawing.Size(299, 647);
            this.pnlWavelengthHunt.TabIndex = 22;
            this.pnlWavelengthHunt.Visible = false;
            this.pnlWavelengthHunt.Resize += new System.EventHandler(this.panel2_Resize);
            // 
            // lblExcludedWavelengthsCaption
            // 
            this.lblExcludedWavelengthsCaption.AutoSize = true;
            this.lblExcludedWavelengthsCaption.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExcludedWavelengthsCaption.Location = new System.Drawing.Point(15, 274);
            this.lblExcludedWavelengthsCaption.Name = "lblExcludedWavelengthsCaption";
            this.lblExcludedWavelengthsCaption.Size = new System.Drawing.Size(315, 41);
            this.lblExcludedWavelengthsCaption.TabIndex = 16;
            this.lblExcludedWavelengthsCaption.Text = "Excluded Wavelengths";
            // 
            // txtExcludedWavelengths
            // 
            this.txtExcludedWavelengths.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExcludedWavelengths.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.txtExcludedWavelengths.Location = new System.Drawing.Point(19, 297);
            this.txtExcludedWavelengths.Multiline = true;
            this.txtExcludedWavelengths.Name = "txtExcludedWavelengths";
            this.txtExcludedWavelengths.Size = new System.Drawing.Size(264, 411);
            this.txtExcludedWavelengths.TabIndex = 15;
            this.txtExcludedWavelengths.Validating += new System.ComponentModel.CancelEventHandler(this.txtExcludedWavelengths_Validating);
            // 
            // lblReferenceValueContent
            // 
            this.lblReferenceValueContent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReferenceValueContent.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReferenceValueContent.Location = new System.Drawing.Point(62, 19);
            this.lblReferenceValueContent.Name = "lblReferenceValueContent";
            this.lblReferenceValueContent.Size = new System.Drawing.Size(224, 22);
            this.lblReferenceValueContent.TabIndex = 14;
            this.lblReferenceValueContent.Text = "Reference Value";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Red;
            this.panel4.BackgroundImage = global::ModelBuilder.Properties.Resources.gradient1;
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel4.Location = new System.Drawing.Point(15, 17);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(43, 24);
            this.panel4.TabIndex = 13;
            // 
            // lblWavelengthCorrelationR2
            // 
            this.lblWavelengthCorrelationR2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWavelengthCorrelationR2.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWavelengthCorrelationR2.Location = new System.Drawing.Point(62, 49);
            this.lblWavelengthCorrelationR2.Name = "lblWavelengthCorrelationR2";
            this.lblWavelengthCorrelationR2.Size = new System.Drawing.Size(224, 52);
            this.lblWavelengthCorrelationR2.TabIndex = 12;
            this.lblWavelengthCorrelationR2.Text = "Spectra Correlation R²";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Green;
            this.panel3.BackgroundImage = global::ModelBuilder.Properties.Resources.blazeImage;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Location = new System.Drawing.Point(15, 47);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(43, 24);
            this.panel3.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(15, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(224, 22);
            this.label3.TabIndex = 9;
            this.label3.Text = "Reference Value";
            // 
            // cboHuntingReferenceValues
            // 
            this.cboHuntingReferenceValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboHuntingReferenceValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHuntingReferenceValues.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.cboHuntingReferenceValues.FormattingEnabled = true;
            this.cboHuntingReferenceValues.Items.AddRange(new object[] {
            "DM",
            "TSS"});
            this.cboHuntingReferenceValues.Location = new System.Drawing.Point(15, 126);
            this.cboHuntingReferenceValues.Name = "cboHuntingReferenceValues";
            this.cboHuntingReferenceValues.Size = new System.Drawing.Size(268, 58);
            this.cboHuntingReferenceValues.TabIndex = 8;
            this.cboHuntingReferenceValues.SelectedIndexChanged += new System.EventHandler(this.cboHuntingReferenceValues_SelectedIndexChanged);
            // 
            // lblMinimumR2Value
            // 
            this.lblMinimumR2Value.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMinimumR2Value.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinimumR2Value.Location = new System.Drawing.Point(210, 190);
            this.lblMinimumR2Value.Name = "lblMinimumR2Value";
            this.lblMinimumR2Value.Size = new System.Drawing.Size(73, 25);
            this.lblMinimumR2Value.TabIndex = 7;
            this.lblMinimumR2Value.Text = "100";
            this.lblMinimumR2Value.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMinimumR2
            // 
            this.lblMinimumR2.AutoSize = true;
            this.lblMinimumR2.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinimumR2.Location = new System.Drawing.Point(15, 192);
            this.lblMinimumR2.Name = "lblMinimumR2";
            this.lblMinimumR2.Size = new System.Drawing.Size(182, 41);
            this.lblMinimumR2.TabIndex = 6;
            this.lblMinimumR2.Text = "Minimum R²";
            // 
            // trkMinimumR2
            // 
            this.trkMinimumR2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trkMinimumR2.BackColor = System.Drawing.Color.White;
            this.trkMinimumR2.Location = new System.Drawing.Point(11, 216);
            this.trkMinimumR2.Maximum = 100;
            this.trkMinimumR2.Minimum = 1;
            this.trkMinimumR2.Name = "trkMinimumR2";
            this.trkMinimumR2.Size = new System.Drawing.Size(275, 90);
            this.trkMinimumR2.TabIndex = 5;
            this.trkMinimumR2.TickFrequency = 5;
            this.trkMinimumR2.Value = 1;
            this.trkMinimumR2.ValueChanged += new System.EventHandler(this.trkMinimumR2_ValueChanged);
            // 
            // splitWavelengthHunt
            // 
            this.splitWavelengthHunt.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitWavelengthHunt.Location = new System.Drawing.Point(1810, 96);
            this.splitWavelengthHunt.Name = "splitWavelengthHunt";
            this.splitWavelengthHunt.Size = new System.Drawing.Size(24, 647);
            this.splitWavelengthHunt.TabIndex = 23;
            this.splitWavelengthHunt.TabStop = false;
            this.splitWavelengthHunt.Visible = false;
            // 
            // graphMenuStrip
            // 
            this.graphMenuStrip.Font = new System.Drawing.Font("Segoe UI", 16F);
            this.graphMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuInvertSelection,
            this.mnuClearSelection,
            this.mnuResetView});
            this.graphMenuStrip.Name = "graphMenuStrip";
            this.graphMenuStrip.Size = new System.Drawing.Size(402, 196);
            this.graphMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.graphMenuStrip_Opening);
            // 
            // mnuInvertSelection
            // 
            this.mnuInvertSelection.Name = "mnuInvertSelection";
            this.mnuInvertSelection.Size = new System.Drawing.Size(401, 64);
            this.mnuInvertSelection.Text = "Invert Selection";
            this.mnuInvertSelection.Click += new System.EventHandler(this.mnuInvertSelection_Click);
            // 
            // mnuClearSelection
            // 
            this.mnuClearSelection.Name = "mnuClearSelection";
            this.mnuClearSelection.Size = new System.Drawing.Size(401, 64);
            this.mnuClearSelection.Text = "Clear Selection";
            this.mnuClearSelection.Click += new System.EventHandler(this.mnuClearSelection_Click);
            // 
            // mnuResetView
            // 
            this.mnuResetView.Name = "mnuResetView";
            this.mnuResetView.Size = new System.Drawing.Size(401, 64);
            this.mnuResetView.Text = "Reset View";
            this.mnuResetView.Click += new System.EventHandler(this.mnuResetView_Click);
            // 
            // errDeviceView
            // 
            this.errDeviceView.ContainerControl = this;
            // 
            // picSpectraGraph
            // 
            this.picSpectraGraph.ContextMenuStrip = this.graphMenuStrip;
            this.picSpectraGraph.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.picSpectraGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSpectraGraph.Location = new System.Drawing.Point(0, 96);
            this.picSpectraGraph.Name = "picSpectraGraph";
            this.picSpectraGraph.Size = new System.Drawing.Size(2133, 672);
            this.picSpectraGraph.TabIndex = 21;
            this.picSpectraGraph.Zoom = 1D;
            this.picSpectraGraph.Load += new System.EventHandler(this.picSpectraGraph_Load);
            this.picSpectraGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.picSpectraGraph_Paint);
            this.picSpectraGraph.DoubleClick += new System.EventHandler(this.picSpectraGraph_DoubleClick);
            this.picSpectraGraph.KeyDown += new System.Windows.Forms.KeyEventHandler(this.picSpectraGraph_KeyDown);
            this.picSpectraGraph.KeyUp += new System.Windows.Forms.KeyEventHandler(this.picSpectraGraph_KeyUp);
            this.picSpectraGraph.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSpectraGraph_MouseUp);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(2133, 1038);
            this.Controls.Add(this.splitWavelengthHunt);
            this.Controls.Add(this.pnlWavelengthHunt);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.picSpectraGraph);
            this.Controls.Add(this.pnlTabPanel);
            this.Controls.Add(this.mnuToolbar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnuDeviceViewScreenElements;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.pnlTabPanel.ResumeLayout(false);
            this.pnlTabPanel.PerformLayout();
            this.mnuDeviceViewMenu.ResumeLayout(false);
            this.mnuDeviceViewMenu.PerformLayout();
            this.mnuModelSpectra.ResumeLayout(false);
            this.mnuModelSpectra.PerformLayout();
            this.mnuReferenceValueMenu.ResumeLayout(false);
            this.mnuReferenceValueMenu.PerformLayout();
            this.mnuTrainingSetMenu.ResumeLayout(false);
            this.mnuTrainingSetMenu.PerformLayout();
            this.tcModel.ResumeLayout(false);
            this.tpBuild.ResumeLayout(false);
            this.tpBuild.PerformLayout();
            this.tpModelAnalysis.ResumeLayout(false);
            this.tpModelAnalysis.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartWavelengthInfluence)).EndInit();
            this.copyWavelengthInfluence.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartScores)).EndInit();
            this.copyScoresData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartRegressionCoefficients)).EndInit();
            this.copyReCoData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartPredictionError)).EndInit();
            this.copyPredictionErrorMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartRMSE)).EndInit();
            this.copyPCData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartRPD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartModelLinearity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartExplainedVariance)).EndInit();
            this.tpTrainingSet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridTrainingSet)).EndInit();
            this.tpReferenceValues.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridReferenceValues)).EndInit();
            this.tpModelSpectra.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridModelSpectra)).EndInit();
            this.tpDeviceView.ResumeLayout(false);
            this.picPreview.ResumeLayout(false);
            this.picPreview.PerformLayout();
            this.pnlDeviceViewPropertyGrid.ResumeLayout(false);
            this.pnlScreenElements.ResumeLayout(false);
            this.mnuDeviceViewScreenElements.ResumeLayout(false);
            this.mnuDeviceViewScreenElements.PerformLayout();
            this.tpSearch.ResumeLayout(false);
            this.tpSearch.PerformLayout();
            this.mnuToolbar.ResumeLayout(false);
            this.mnuToolbar.PerformLayout();
            this.mnuRemoveRow.ResumeLayout(false);
            this.mnuRemoveColumnPopup.ResumeLayout(false);
            this.pnlWavelengthHunt.ResumeLayout(false);
            this.pnlWavelengthHunt.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkMinimumR2)).EndInit();
            this.graphMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errDeviceView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
