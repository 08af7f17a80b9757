/*
 * Lets the user pick a profile and edit its hourly surf-time schedule, either as one shared day or
 * as seven weekday columns, and can switch the manager's global restriction setting. Profiles come
 * from the ProfileManager singleton. Each edit goes straight into the selected profile and sets
 * the manager's dirty flag, which the close buttons then check before saving. The initial_loading
 * flag is shared by all change handlers: Load, profile switches and calendar redraws raise it so
 * that filling controls is not taken as a user edit. Optional wizard mode swaps the close buttons
 * for Back/Next/Cancel that report to a controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TeldaVik.Profile;
using TeldaVik.Profile.SurfTime;
using TeldaVik.UI;
using TeldaVik.Utils;
using ObviVio;

namespace DorneVex.UI
{
	/// <summary>
	/// Dialog for editing each profile's allowed surf hours, either as one schedule shared by all
	/// days or as seven per-weekday schedules. Edits go into the ProfileManager's in-memory
	/// profiles and are written to storage only on OK/Next.
	/// </summary>
	public class frmSchedules : Form
	{
		/// <summary>
		/// Null unless a wizard assigns the controller; Load uses that to decide whether the wizard
		/// label is shown.
		/// </summary>
		private IWizardController _wizardController;

		internal IWizardController WizardController
		{
			get
			{
				return _wizardController;
			}
			set
			{
				// Switching to wizard mode swaps the Cancel/Close buttons for Back/Next/Cancel,
				// which all sit on one fixed row.
				_wizardController = value;
				WizardMode = true;
				lblWizard.Visible = true;
				cmdWizBack.Visible = true;
				cmdWizNext.Visible = true;
				cmdWizCancel.Visible = true;
				cmdWizBack.Enabled = true;
				cmdWizNext.Enabled = true;
				cmdWizCancel.Enabled = true;
				int top = 604;
				cmdWizBack.Top = top;
				cmdWizNext.Top = top;
				cmdWizCancel.Top = top;
				// InitializeComponent already wires Back and Cancel, and Next to cmdOK_Click.
				cmdWizNext.Click += CmdWizNext_Click;
				cmdCancel.Visible = false;
				cmdClose.Visible = false;
				cmdCancel.Enabled = false;
				cmdClose.Enabled = false;
			}
		}

		private void CmdWizCancel_Click(object sender, EventArgs e)
		{
			// Unlike cmdCancel_Click, this does not check the dirty flag or ask for confirmation;
			// it leaves that to the controller.
			_wizardController.OnCancel(this);
		}

		/// <summary>
		/// Subscribed after the designer's cmdOK_Click handler, so it runs second: any save,
		/// recalculation and Close happen before the controller's OnDone is called.
		/// </summary>
		private void CmdWizNext_Click(object sender, EventArgs e)
		{
			_wizardController.OnDone(this);
		}

		private void CmdWizBack_Click(object sender, EventArgs e)
		{
			_wizardController.OnBack(this);
		}

		public bool WizardMode
		{
			get;
			set;
		} = false;

		/// <summary>
		/// While true, the change handlers return early, so filling controls from the profile does
		/// not mark it dirty or write values back.
		/// </summary>
		private bool initial_loading = true;

		/// <summary>
		/// Shared singleton; every profile edited here is the manager's own object, so changes are
		/// visible elsewhere before they are saved.
		/// </summary>
		private ProfileManager _pm;

		/// <summary>
		/// Maps a combo box index to its profile; ComboBox.Items.Add returns the new item's index.
		/// </summary>
		private Dictionary<int, Profile> _dict;

		/// <summary>
		/// Null until Load selects the first profile, which is why the schedule handlers check it
		/// before use.
		/// </summary>
		private Profile currentProfile;

		public frmSchedules()
		{
			_pm = ProfileManager.getInstance();
			_dict = new Dictionary<int, Profile>();
			currentProfile = null;
			InitializeComponent();
			FormHelper.resizeDialog(this, FormHelper.DialogSizes.Wizard, 0, 0);
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// Storage and the contingent recalculation are touched only when something changed.
			if (_pm.isDirty)
			{
				_pm.saveToStorage("_default_");
				_pm.recalcSurftimeContingent();
			}
			Close();
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// With nothing changed, the form closes without a prompt; otherwise it stays open if
			// the user answers Cancel.
			if (_pm.isDirty)
			{
				if (MessageBox.Show(Properties.Resources.changes_warning, Properties.Resources.mb_dialog_title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{
					// Clears the dirty flag before the form closes.
					_pm.isDirty = false;
					Close();
				}
			}
			else
			{
				Close();
			}
		}

		private void cmdNewTimespan_Click(object sender, EventArgs e)
		{
		}

		private void cmdContextHelp_Click(object sender, EventArgs e)
		{
			AppController.CallHelpTopic(this, "schedule");
		}

		private void frmSchedules_Load(object sender, EventArgs e)
		{
			// The seven day controls all share one tooltip component, and InitializeDayToggles
			// runs before any profile data is loaded into them.
			AccessibilityHelper.getInstance().highContrastAdoption(this);
			initial_loading = true;
			ucDaySchedule1.toolTip = toolTip1;
			ucDaySchedule2.toolTip = toolTip1;
			ucDaySchedule3.toolTip = toolTip1;
			ucDaySchedule4.toolTip = toolTip1;
			ucDaySchedule5.toolTip = toolTip1;
			ucDaySchedule6.toolTip = toolTip1;
			ucDaySchedule7.toolTip = toolTip1;
			ucDaySchedule1.InitializeDayToggles();
			ucDaySchedule2.InitializeDayToggles();
			ucDaySchedule3.InitializeDayToggles();
			ucDaySchedule4.InitializeDayToggles();
			ucDaySchedule5.InitializeDayToggles();
			ucDaySchedule6.InitializeDayToggles();
			ucDaySchedule7.InitializeDayToggles();
			if (this.WizardController == null)
			{
				lblWizard.Visible = false;
				lblWizard.AccessibleRole = AccessibleRole.None;
			}
			else
			{
				lblWizard.AccessibleRole = AccessibleRole.Text;
			}
			// Set while initial_loading is true, so cbSurfTimeRestrictions_CheckedChanged does not
			// mark the manager dirty.
			cbSurfTimeRestrictions.Checked = _pm.useSurftimeRestrictions;
			cmbProfileName.Items.Clear();
			foreach (Profile profile in _pm.ProfilesList)
			{
				// Profiles with the same login name still get separate indices, so the lookup
				// stays one-to-one.
				_dict.Add(cmbProfileName.Items.Add(profile.loginName), profile);
			}
			// Requires at least one profile; with an empty list, index 0 throws
			// ArgumentOutOfRangeException.
			cmbProfileName.SelectedIndex = 0;
			loadProfileBySelection();
			ShowCalendarWeek();
			// From here on, checkbox, combo and schedule changes are treated as user edits.
			initial_loading = false;
		}

		private void ShowCalendarWeek()
		{
			// Reload fills the day controls from the profile hour by hour; their OnChange must not
			// write the half-filled hours back into it.
			bool loading = initial_loading;
			// Saving and restoring the previous value lets this run both inside Load and from
			// later user actions without ending the loading phase early.
			initial_loading = true;
			int panelWidth = tableLayoutPanel1.Width;
			if (!chkDefineForAllWeekdays.Checked)
			{
				// Single-schedule mode: the label covers the weekday header, and ucDaySchedule1
				// shows the shared schedule, stored under Sunday's entry.
				lblAllDaysSame.Location = tableLayoutPanel1.Location;
				lblAllDaysSame.Size = tableLayoutPanel1.Size;
				tableLayoutPanel1.Visible = false;
				lblAllDaysSame.Visible = true;
				ucDaySchedule1.Width = panelWidth;
				ucDaySchedule1.dayOfWeek = DayOfWeek.Sunday;
				ucDaySchedule1.dayScheduleText = Properties.Resources.schedulesAllDays;
				for (int i = 1; i <= 6; i++)
				{
					// Schedule control i+1 pairs with edit button i, so buttons 1..6 are hidden
					// along with controls 2..7.
					string name = "ucDaySchedule" + (i + 1).ToString();
					Control daySchedule = Controls.Find(name, searchAllChildren: true).FirstOrDefault();
					Control timeButton = Controls.Find("cmdTime" + i, searchAllChildren: true).FirstOrDefault();
					if (daySchedule != null)
					{
						daySchedule.Visible = false;
						timeButton.Visible = false;
					}
				}
				cmdTime0.Visible = true;
				cmdTime0.Top = 216;
				cmdTime0.Left = 450;
				cmdTime0.AccessibleName = Properties.Resources.schedules_access_name_cmd0_all;
				ucDaySchedule1.Reload();
			}
			else
			{
				tableLayoutPanel1.Visible = true;
				lblAllDaysSame.Visible = false;
				int gap = 4;
				// Seven columns with six 4px gaps share the panel width; for example, a width of
				// 724 gives (724 - 24) / 7 = 100 per day.
				int dayWidth = (panelWidth - 6 * gap) / 7;
				int left = tableLayoutPanel1.Left;
				for (int j = 0; j <= 6; j++)
				{
					Label label = (Label)Controls.Find("lblWeekDay" + j, searchAllChildren: true).FirstOrDefault();
					label.Width = dayWidth;
					TableLayoutPanel tableLayoutPanel = label.Parent as TableLayoutPanel;
					// Weekday labels sit in the even table columns 0, 2 … 12, and the odd columns
					// are the gaps.
					int index = ((j == 0) ? 0 : (j * 2));
					tableLayoutPanel.ColumnStyles[index].Width = dayWidth;
					string dayScheduleName = "ucDaySchedule" + (j + 1);
					// editMinuteContingent_Click uses this tag to find the day's schedule control.
					label.Tag = dayScheduleName;
					Control timeButtonControl = Controls.Find("cmdTime" + j, searchAllChildren: true).FirstOrDefault();
					Control dayScheduleControl = Controls.Find(dayScheduleName, searchAllChildren: true).FirstOrDefault();
					if (dayScheduleControl != null)
					{
						ucDaySchedule daySchedule = (ucDaySchedule)dayScheduleControl;
						Button button = (Button)timeButtonControl;
						daySchedule.Visible = true;
						daySchedule.Width = dayWidth;
						// Example: with a panel left of 10, a day width of 100 and j = 3, the
						// column starts at 10 + 300 + 12 = 322.
						daySchedule.Left = left + j * dayWidth + j * gap;
						// Column 0 is Monday, so Sunday is the last column.
						daySchedule.dayOfWeek = toDow(j);
						// Each edit button sits 15px inside the right edge of its day and 40px
						// above it.
						button.Left = daySchedule.Left + daySchedule.Width - 15;
						button.Top = daySchedule.Top - 40;
						button.Visible = true;
						daySchedule.dayScheduleText = ConvertToLocalizedString(daySchedule.dayOfWeek);
						daySchedule.Reload();
					}
					cmdTime0.AccessibleName = Properties.Resources.schedules_access_name_cmd0_sunday;
				}
			}
			initial_loading = loading;
		}
		/// <summary>
		/// Uses the current culture's day names, so under an English culture DayOfWeek.Monday
		/// becomes "Monday".
		/// </summary>
		private string ConvertToLocalizedString(DayOfWeek dayOfWeek)
		{
			var cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
			var dateTimeFormatInfo = cultureInfo.DateTimeFormat;
			return dateTimeFormatInfo.GetDayName(dayOfWeek);
		}

		private DayOfWeek toDow(int i)
		{
			// Column index to weekday, Monday first; anything outside 0..6 falls back to Sunday.
			switch (i)
			{
				case 0:
					return DayOfWeek.Monday;
				case 1:
					return DayOfWeek.Tuesday;
				case 2:
					return DayOfWeek.Wednesday;
				case 3:
					return DayOfWeek.Thursday;
				case 4:
					return DayOfWeek.Friday;
				case 5:
					return DayOfWeek.Saturday;
				case 6:
					return DayOfWeek.Sunday;
				default:
					return DayOfWeek.Sunday;
			}
		}

		private void cmbProfileName_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (initial_loading)
			{
				return;
			}
			loadProfileBySelection();
		}

		private void loadProfileBySelection()
		{
			// Keys come from the combo's indices; with no selection the index is -1, which is not
			// a key and the lookup throws.
			currentProfile = _dict[cmbProfileName.SelectedIndex];
			// Checked means per-weekday schedules, which is the inverse of fullweekMode.
			bool isChecked = !currentProfile.surfTimeContingent.Restrictions.fullweekMode;
			if (initial_loading)
			{
				// CheckedChanged is ignored during loading, so the calendar is redrawn here
				// directly.
				chkDefineForAllWeekdays.Checked = !currentProfile.surfTimeContingent.Restrictions.fullweekMode;
				// Drawn explicitly because the CheckedChanged handler returns early while loading.
				ShowCalendarWeek();
			}
			else if (isChecked == chkDefineForAllWeekdays.Checked)
			{
				// An unchanged Checked value raises no CheckedChanged, so the redraw must be done
				// here.
				ShowCalendarWeek();
			}
			else
			{
				// Changing Checked raises CheckedChanged, which redraws the calendar; ScreenLoading
				// keeps it from marking the unchanged profile dirty.
				_pm.ScreenLoading = true;
				chkDefineForAllWeekdays.Checked = !currentProfile.surfTimeContingent.Restrictions.fullweekMode;
				_pm.ScreenLoading = false;
			}
		}

		private void chkDefineForAllWeekdays_CheckedChanged(object sender, EventArgs e)
		{
			if (initial_loading)
			{
				return;
			}
			try
			{
				// The redraw below reads this new mode through the checkbox, so the layout and the
				// stored mode stay in step.
				currentProfile.surfTimeContingent.Restrictions.fullweekMode = !chkDefineForAllWeekdays.Checked;
				_pm.isDirty = true;
				ShowCalendarWeek();
			}
			finally
			{
			}
		}

		private void editMinuteContingent_Click(object sender, EventArgs e)
		{
			// Remains null if the label's tag names no control.
			SurfTimeRestriction restriction = null;
			if (!chkDefineForAllWeekdays.Checked)
			{
				// In single-schedule mode, ucDaySchedule1 is set to Sunday, so the shared schedule
				// is Sunday's restriction.
				restriction = currentProfile.surfTimeContingent.Restrictions.List[ucDaySchedule1.dayOfWeek];
			}
			else
			{
				// The sender is a weekday label, either clicked directly or passed on by
				// cmdTime_Click from the button's Tag.
				Label label = (Label)sender;
				Control control = Controls.Find(label.Tag.ToString(), searchAllChildren: true).FirstOrDefault();
				if (control != null)
				{
					ucDaySchedule daySchedule = (ucDaySchedule)control;
					restriction = currentProfile.surfTimeContingent.Restrictions.List[daySchedule.dayOfWeek];
				}
			}
			frmEditSchedule editSchedule = new frmEditSchedule(ref restriction);
			editSchedule.ShowDialog(this);
			// A form shown with ShowDialog is not disposed when it closes, so it is released here.
			editSchedule.Dispose();
		}

		/// <summary>
		/// Fills the sender's 24 hour cells from the restriction stored for that control's
		/// dayOfWeek; in single-schedule mode that is Sunday's entry.
		/// </summary>
		private void ucDaySchedule_OnConfigure(object sender, EventArgs e)
		{
			if (currentProfile != null)
			{
				ucDaySchedule daySchedule = (ucDaySchedule)sender;
				SurfTimeRestriction surfTimeRestriction = currentProfile.surfTimeContingent.Restrictions.List[daySchedule.dayOfWeek];
				for (int i = 0; i <= 23; i++)
				{
					// A free block is shown as an unset hour; hours run 0..23.
					daySchedule.setHour(i, !surfTimeRestriction.FreeBlockList[i]);
				}
			}
		}

		private void lblWizard_Click(object sender, EventArgs e)
		{
		}

		private void faqInfo_Click(object sender, EventArgs e)
		{
			AppController.CallHelpTopic(this, "general");
		}

		/// <summary>
		/// Writes every hour of the changed control back to its day's restriction, not just the
		/// changed cell.
		/// </summary>
		private void ucDaySchedule_OnChange(object sender, EventArgs e)
		{
			if (initial_loading)
			{
				return;
			}
			if (currentProfile != null)
			{
				ucDaySchedule daySchedule = (ucDaySchedule)sender;
				SurfTimeRestriction surfTimeRestriction = currentProfile.surfTimeContingent.Restrictions.List[daySchedule.dayOfWeek];
				for (int i = 0; i <= 23; i++)
				{
					// Inverse of the mapping in ucDaySchedule_OnConfigure: a set hour stores
					// FreeBlockList false.
					surfTimeRestriction.FreeBlockList[i] = !daySchedule.getHour(i);
				}
				_pm.isDirty = true;
			}
		}

		/// <summary>
		/// A manager-wide setting rather than a per-profile one, but it uses the same dirty flag as
		/// schedule edits.
		/// </summary>
		private void cbSurfTimeRestrictions_CheckedChanged(object sender, EventArgs e)
		{
			if (!initial_loading)
			{
				_pm.useSurftimeRestrictions = cbSurfTimeRestrictions.Checked;
				_pm.isDirty = true;
			}
		}

		private void cmdTime_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			Control control = Controls.Find(button.Tag.ToString(), searchAllChildren: true).FirstOrDefault();
			editMinuteContingent_Click(control, new EventArgs());
		}


		/// <summary>
		/// Disposing components also frees toolTip1, which InitializeComponent created inside that
		/// container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and wires them: all seven weekday labels and lblAllDaysSame click
		/// into editMinuteContingent_Click, every cmdTime button into cmdTime_Click, the seven day
		/// controls into shared OnChange and OnConfigure handlers, and both cmdClose and cmdWizNext
		/// into cmdOK_Click. Sizes and positions come from the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DorneVex.UI.frmSchedules));
			pbLogo = new System.Windows.Forms.PictureBox();
			pbRuler = new System.Windows.Forms.PictureBox();
			subline = new System.Windows.Forms.Label();
			Headline = new System.Windows.Forms.Label();
			chkDefineForAllWeekdays = new System.Windows.Forms.CheckBox();
			cmbProfileName = new System.Windows.Forms.ComboBox();
			lblWizard = new System.Windows.Forms.Label();
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			lblWeekDay0 = new System.Windows.Forms.Label();
			lblWeekDay1 = new System.Windows.Forms.Label();
			lblWeekDay2 = new System.Windows.Forms.Label();
			lblWeekDay3 = new System.Windows.Forms.Label();
			lblWeekDay4 = new System.Windows.Forms.Label();
			lblWeekDay5 = new System.Windows.Forms.Label();
			lblWeekDay6 = new System.Windows.Forms.Label();
			lblAllDaysSame = new System.Windows.Forms.Label();
			toolTip1 = new System.Windows.Forms.ToolTip(components);
			button1 = new System.Windows.Forms.Button();
			cmdTime0 = new System.Windows.Forms.Button();
			cmdTime1 = new System.Windows.Forms.Button();
			cmdTime2 = new System.Windows.Forms.Button();
			cmdTime3 = new System.Windows.Forms.Button();
			cmdTime4 = new System.Windows.Forms.Button();
			cmdTime5 = new System.Windows.Forms.Button();
			cmdTime6 = new System.Windows.Forms.Button();
			faqInfo = new System.Windows.Forms.Button();
			label3 = new System.Windows.Forms.Label();
			ucDaySchedule7 = new TeldaVik.UI.ucDaySchedule();
			ucDaySchedule6 = new TeldaVik.UI.ucDaySchedule();
			ucDaySchedule5 = new TeldaVik.UI.ucDaySchedule();
			ucDaySchedule4 = new TeldaVik.UI.ucDaySchedule();
			ucDaySchedule3 = new TeldaVik.UI.ucDaySchedule();
			ucDaySchedule2 = new TeldaVik.UI.ucDaySchedule();
			ucDaySchedule1 = new TeldaVik.UI.ucDaySchedule();
			cmdWizNext = new TeldaVik.UI.UIButton();
			cmdWizCancel = new TeldaVik.UI.UIButton();
			cmdWizBack = new TeldaVik.UI.UIButton();
			cmdCancel = new TeldaVik.UI.UIButton();
			cmdClose = new TeldaVik.UI.UIButton();
			cbSurfTimeRestrictions = new System.Windows.Forms.CheckBox();
			this.ucEasyLanguage1 = new ucEasyLanguage();
			((System.ComponentModel.ISupportInitialize)pbLogo).BeginInit();
			((System.ComponentModel.ISupportInitialize)pbRuler).BeginInit();
			tableLayoutPanel1.SuspendLayout();
			SuspendLayout();
			pbLogo.BackgroundImage = DorneVex.Properties.Resources.tlogo;
			resources.ApplyResources(pbLogo, "pbLogo");
			pbLogo.Name = "pbLogo";
			pbLogo.TabStop = false;
			pbRuler.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(pbRuler, "pbRuler");
			pbRuler.Name = "pbRuler";
			pbRuler.TabStop = false;
			resources.ApplyResources(subline, "subline");
			subline.Name = "subline";
			resources.ApplyResources(Headline, "Headline");
			Headline.Name = "Headline";
			resources.ApplyResources(chkDefineForAllWeekdays, "chkDefineForAllWeekdays");
			chkDefineForAllWeekdays.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
			chkDefineForAllWeekdays.Name = "chkDefineForAllWeekdays";
			chkDefineForAllWeekdays.UseVisualStyleBackColor = true;
			chkDefineForAllWeekdays.CheckedChanged += new System.EventHandler(chkDefineForAllWeekdays_CheckedChanged);
			resources.ApplyResources(cmbProfileName, "cmbProfileName");
			cmbProfileName.BackColor = System.Drawing.Color.WhiteSmoke;
			cmbProfileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cmbProfileName.FormattingEnabled = true;
			cmbProfileName.Name = "cmbProfileName";
			cmbProfileName.SelectedIndexChanged += new System.EventHandler(cmbProfileName_SelectedIndexChanged);
			resources.ApplyResources(lblWizard, "lblWizard");
			lblWizard.Name = "lblWizard";
			lblWizard.Tag = "wiz";
			lblWizard.Click += new System.EventHandler(lblWizard_Click);
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(lblWeekDay0, 0, 0);
			tableLayoutPanel1.Controls.Add(lblWeekDay1, 2, 0);
			tableLayoutPanel1.Controls.Add(lblWeekDay2, 4, 0);
			tableLayoutPanel1.Controls.Add(lblWeekDay3, 6, 0);
			tableLayoutPanel1.Controls.Add(lblWeekDay4, 8, 0);
			tableLayoutPanel1.Controls.Add(lblWeekDay5, 10, 0);
			tableLayoutPanel1.Controls.Add(lblWeekDay6, 12, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			lblWeekDay0.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(lblWeekDay0, "lblWeekDay0");
			lblWeekDay0.Name = "lblWeekDay0";
			toolTip1.SetToolTip(lblWeekDay0, resources.GetString("lblWeekDay0.ToolTip"));
			lblWeekDay0.Click += new System.EventHandler(editMinuteContingent_Click);
			lblWeekDay1.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(lblWeekDay1, "lblWeekDay1");
			lblWeekDay1.Name = "lblWeekDay1";
			toolTip1.SetToolTip(lblWeekDay1, resources.GetString("lblWeekDay1.ToolTip"));
			lblWeekDay1.Click += new System.EventHandler(editMinuteContingent_Click);
			lblWeekDay2.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(lblWeekDay2, "lblWeekDay2");
			lblWeekDay2.Name = "lblWeekDay2";
			toolTip1.SetToolTip(lblWeekDay2, resources.GetString("lblWeekDay2.ToolTip"));
			lblWeekDay2.Click += new System.EventHandler(editMinuteContingent_Click);
			lblWeekDay3.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(lblWeekDay3, "lblWeekDay3");
			lblWeekDay3.Name = "lblWeekDay3";
			toolTip1.SetToolTip(lblWeekDay3, resources.GetString("lblWeekDay3.ToolTip"));
			lblWeekDay3.Click += new System.EventHandler(editMinuteContingent_Click);
			lblWeekDay4.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(lblWeekDay4, "lblWeekDay4");
			lblWeekDay4.Name = "lblWeekDay4";
			toolTip1.SetToolTip(lblWeekDay4, resources.GetString("lblWeekDay4.ToolTip"));
			lblWeekDay4.Click += new System.EventHandler(editMinuteContingent_Click);
			lblWeekDay5.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(lblWeekDay5, "lblWeekDay5");
			lblWeekDay5.Name = "lblWeekDay5";
			toolTip1.SetToolTip(lblWeekDay5, resources.GetString("lblWeekDay5.ToolTip"));
			lblWeekDay5.Click += new System.EventHandler(editMinuteContingent_Click);
			lblWeekDay6.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(lblWeekDay6, "lblWeekDay6");
			lblWeekDay6.Name = "lblWeekDay6";
			toolTip1.SetToolTip(lblWeekDay6, resources.GetString("lblWeekDay6.ToolTip"));
			lblWeekDay6.Click += new System.EventHandler(editMinuteContingent_Click);
			resources.ApplyResources(lblAllDaysSame, "lblAllDaysSame");
			lblAllDaysSame.Cursor = System.Windows.Forms.Cursors.Hand;
			lblAllDaysSame.Name = "lblAllDaysSame";
			lblAllDaysSame.Click += new System.EventHandler(editMinuteContingent_Click);
			resources.ApplyResources(button1, "button1");
			button1.BackColor = System.Drawing.Color.Transparent;
			button1.BackgroundImage = DorneVex.Properties.Resources.info_tooltip;
			button1.CausesValidation = false;
			button1.Cursor = System.Windows.Forms.Cursors.Default;
			button1.FlatAppearance.BorderSize = 0;
			button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			button1.Name = "button1";
			toolTip1.SetToolTip(button1, resources.GetString("button1.ToolTip"));
			button1.UseVisualStyleBackColor = false;
			resources.ApplyResources(cmdTime0, "cmdTime0");
			cmdTime0.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdTime0.BackColor = System.Drawing.Color.Transparent;
			cmdTime0.BackgroundImage = DorneVex.Properties.Resources.edit_hover;
			cmdTime0.CausesValidation = false;
			cmdTime0.Cursor = System.Windows.Forms.Cursors.Hand;
			cmdTime0.FlatAppearance.BorderSize = 0;
			cmdTime0.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			cmdTime0.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			cmdTime0.Name = "cmdTime0";
			cmdTime0.Tag = "lblWeekDay0";
			toolTip1.SetToolTip(cmdTime0, resources.GetString("cmdTime0.ToolTip"));
			cmdTime0.UseVisualStyleBackColor = false;
			cmdTime0.Click += new System.EventHandler(cmdTime_Click);
			resources.ApplyResources(cmdTime1, "cmdTime1");
			cmdTime1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdTime1.BackColor = System.Drawing.Color.Transparent;
			cmdTime1.BackgroundImage = DorneVex.Properties.Resources.edit_hover;
			cmdTime1.CausesValidation = false;
			cmdTime1.Cursor = System.Windows.Forms.Cursors.Hand;
			cmdTime1.FlatAppearance.BorderSize = 0;
			cmdTime1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			cmdTime1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			cmdTime1.Name = "cmdTime1";
			cmdTime1.Tag = "lblWeekDay1";
			toolTip1.SetToolTip(cmdTime1, resources.GetString("cmdTime1.ToolTip"));
			cmdTime1.UseVisualStyleBackColor = false;
			cmdTime1.Click += new System.EventHandler(cmdTime_Click);
			resources.ApplyResources(cmdTime2, "cmdTime2");
			cmdTime2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdTime2.BackColor = System.Drawing.Color.Transparent;
			cmdTime2.BackgroundImage = DorneVex.Properties.Resources.edit_hover;
			cmdTime2.CausesValidation = false;
			cmdTime2.Cursor = System.Windows.Forms.Cursors.Hand;
			cmdTime2.FlatAppearance.BorderSize = 0;
			cmdTime2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			cmdTime2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			cmdTime2.Name = "cmdTime2";
			cmdTime2.Tag = "lblWeekDay2";
			toolTip1.SetToolTip(cmdTime2, resources.GetString("cmdTime2.ToolTip"));
			cmdTime2.UseVisualStyleBackColor = false;
			cmdTime2.Click += new System.EventHandler(cmdTime_Click);
			resources.ApplyResources(cmdTime3, "cmdTime3");
			cmdTime3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdTime3.BackColor = System.Drawing.Color.Transparent;
			cmdTime3.BackgroundImage = DorneVex.Properties.Resources.edit_hover;
			cmdTime3.CausesValidation = false;
			cmdTime3.Cursor = System.Windows.Forms.Cursors.Hand;
			cmdTime3.FlatAppearance.BorderSize = 0;
			cmdTime3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			cmdTime3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			cmdTime3.Name = "cmdTime3";
			cmdTime3.Tag = "lblWeekDay3";
			toolTip1.SetToolTip(cmdTime3, resources.GetString("cmdTime3.ToolTip"));
			cmdTime3.UseVisualStyleBackColor = false;
			cmdTime3.Click += new System.EventHandler(cmdTime_Click);
			resources.ApplyResources(cmdTime4, "cmdTime4");
			cmdTime4.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdTime4.BackColor = System.Drawing.Color.Transparent;
			cmdTime4.BackgroundImage = DorneVex.Properties.Resources.edit_hover;
			cmdTime4.CausesValidation = false;
			cmdTime4.Cursor = System.Windows.Forms.Cursors.Hand;
			cmdTime4.FlatAppearance.BorderSize = 0;
			cmdTime4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			cmdTime4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			cmdTime4.Name = "cmdTime4";
			cmdTime4.Tag = "lblWeekDay4";
			toolTip1.SetToolTip(cmdTime4, resources.GetString("cmdTime4.ToolTip"));
			cmdTime4.UseVisualStyleBackColor = false;
			cmdTime4.Click += new System.EventHandler(cmdTime_Click);
			resources.ApplyResources(cmdTime5, "cmdTime5");
			cmdTime5.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdTime5.BackColor = System.Drawing.Color.Transparent;
			cmdTime5.BackgroundImage = DorneVex.Properties.Resources.edit_hover;
			cmdTime5.CausesValidation = false;
			cmdTime5.Cursor = System.Windows.Forms.Cursors.Hand;
			cmdTime5.FlatAppearance.BorderSize = 0;
			cmdTime5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			cmdTime5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			cmdTime5.Name = "cmdTime5";
			cmdTime5.Tag = "lblWeekDay5";
			toolTip1.SetToolTip(cmdTime5, resources.GetString("cmdTime5.ToolTip"));
			cmdTime5.UseVisualStyleBackColor = false;
			cmdTime5.Click += new System.EventHandler(cmdTime_Click);
			resources.ApplyResources(cmdTime6, "cmdTime6");
			cmdTime6.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdTime6.BackColor = System.Drawing.Color.Transparent;
			cmdTime6.BackgroundImage = DorneVex.Properties.Resources.edit_hover;
			cmdTime6.CausesValidation = false;
			cmdTime6.Cursor = System.Windows.Forms.Cursors.Hand;
			cmdTime6.FlatAppearance.BorderSize = 0;
			cmdTime6.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			cmdTime6.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			cmdTime6.Name = "cmdTime6";
			cmdTime6.Tag = "lblWeekDay6";
			toolTip1.SetToolTip(cmdTime6, resources.GetString("cmdTime6.ToolTip"));
			cmdTime6.UseVisualStyleBackColor = false;
			cmdTime6.Click += new System.EventHandler(cmdTime_Click);
			resources.ApplyResources(faqInfo, "faqInfo");
			faqInfo.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
			faqInfo.BackColor = System.Drawing.Color.Transparent;
			faqInfo.BackgroundImage = DorneVex.Properties.Resources.manage_help_32x32;
			faqInfo.CausesValidation = false;
			faqInfo.Cursor = System.Windows.Forms.Cursors.Help;
			faqInfo.FlatAppearance.BorderSize = 0;
			faqInfo.Name = "faqInfo";
			faqInfo.UseVisualStyleBackColor = false;
			faqInfo.Click += new System.EventHandler(faqInfo_Click);
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			ucDaySchedule7.dayOfWeek = System.DayOfWeek.Sunday;
			ucDaySchedule7.dayScheduleText = null;
			resources.ApplyResources(ucDaySchedule7, "ucDaySchedule7");
			ucDaySchedule7.Name = "ucDaySchedule7";
			ucDaySchedule7.toolTip = null;
			ucDaySchedule7.OnChange += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnChange);
			ucDaySchedule7.OnConfigure += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnConfigure);
			ucDaySchedule6.dayOfWeek = System.DayOfWeek.Sunday;
			ucDaySchedule6.dayScheduleText = null;
			resources.ApplyResources(ucDaySchedule6, "ucDaySchedule6");
			ucDaySchedule6.Name = "ucDaySchedule6";
			ucDaySchedule6.toolTip = null;
			ucDaySchedule6.OnChange += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnChange);
			ucDaySchedule6.OnConfigure += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnConfigure);
			ucDaySchedule5.dayOfWeek = System.DayOfWeek.Sunday;
			ucDaySchedule5.dayScheduleText = null;
			resources.ApplyResources(ucDaySchedule5, "ucDaySchedule5");
			ucDaySchedule5.Name = "ucDaySchedule5";
			ucDaySchedule5.toolTip = null;
			ucDaySchedule5.OnChange += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnChange);
			ucDaySchedule5.OnConfigure += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnConfigure);
			ucDaySchedule4.dayOfWeek = System.DayOfWeek.Sunday;
			ucDaySchedule4.dayScheduleText = null;
			resources.ApplyResources(ucDaySchedule4, "ucDaySchedule4");
			ucDaySchedule4.Name = "ucDaySchedule4";
			ucDaySchedule4.toolTip = null;
			ucDaySchedule4.OnChange += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnChange);
			ucDaySchedule4.OnConfigure += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnConfigure);
			ucDaySchedule3.dayOfWeek = System.DayOfWeek.Sunday;
			ucDaySchedule3.dayScheduleText = null;
			resources.ApplyResources(ucDaySchedule3, "ucDaySchedule3");
			ucDaySchedule3.Name = "ucDaySchedule3";
			ucDaySchedule3.toolTip = null;
			ucDaySchedule3.OnChange += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnChange);
			ucDaySchedule3.OnConfigure += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnConfigure);
			ucDaySchedule2.dayOfWeek = System.DayOfWeek.Sunday;
			ucDaySchedule2.dayScheduleText = null;
			resources.ApplyResources(ucDaySchedule2, "ucDaySchedule2");
			ucDaySchedule2.Name = "ucDaySchedule2";
			ucDaySchedule2.toolTip = null;
			ucDaySchedule2.OnChange += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnChange);
			ucDaySchedule2.OnConfigure += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnConfigure);
			ucDaySchedule1.dayOfWeek = System.DayOfWeek.Sunday;
			ucDaySchedule1.dayScheduleText = null;
			resources.ApplyResources(ucDaySchedule1, "ucDaySchedule1");
			ucDaySchedule1.Name = "ucDaySchedule1";
			ucDaySchedule1.toolTip = null;
			ucDaySchedule1.OnChange += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnChange);
			ucDaySchedule1.OnConfigure += new System.EventHandler<System.EventArgs>(ucDaySchedule_OnConfigure);
			resources.ApplyResources(cmdWizNext, "cmdWizNext");
			cmdWizNext.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdWizNext.BackColor = System.Drawing.Color.Green;
			cmdWizNext.BackColorGradientLower = System.Drawing.Color.Empty;
			cmdWizNext.FlatAppearance.BorderColor = System.Drawing.Color.White;
			cmdWizNext.FlatAppearance.BorderSize = 0;
			cmdWizNext.ForeColor = System.Drawing.Color.WhiteSmoke;
			cmdWizNext.IsLightButton = false;
			cmdWizNext.Name = "cmdWizNext";
			cmdWizNext.Tag = "wiz";
			cmdWizNext.UseVisualStyleBackColor = false;
			cmdWizNext.Click += new System.EventHandler(cmdOK_Click);
			resources.ApplyResources(cmdWizCancel, "cmdWizCancel");
			cmdWizCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdWizCancel.BackColor = System.Drawing.Color.DarkSeaGreen;
			cmdWizCancel.BackColorGradientLower = System.Drawing.Color.Empty;
			cmdWizCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
			cmdWizCancel.FlatAppearance.BorderSize = 0;
			cmdWizCancel.ForeColor = System.Drawing.Color.Black;
			cmdWizCancel.IsLightButton = true;
			cmdWizCancel.Name = "cmdWizCancel";
			cmdWizCancel.Tag = "wiz";
			cmdWizCancel.UseVisualStyleBackColor = false;
			cmdWizCancel.Click += new System.EventHandler(CmdWizCancel_Click);
			resources.ApplyResources(cmdWizBack, "cmdWizBack");
			cmdWizBack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdWizBack.BackColor = System.Drawing.Color.Green;
			cmdWizBack.BackColorGradientLower = System.Drawing.Color.Empty;
			cmdWizBack.FlatAppearance.BorderColor = System.Drawing.Color.White;
			cmdWizBack.FlatAppearance.BorderSize = 0;
			cmdWizBack.ForeColor = System.Drawing.Color.WhiteSmoke;
			cmdWizBack.IsLightButton = false;
			cmdWizBack.Name = "cmdWizBack";
			cmdWizBack.Tag = "wiz";
			cmdWizBack.UseVisualStyleBackColor = false;
			cmdWizBack.Click += new System.EventHandler(CmdWizBack_Click);
			resources.ApplyResources(cmdCancel, "cmdCancel");
			cmdCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdCancel.BackColor = System.Drawing.Color.Green;
			cmdCancel.BackColorGradientLower = System.Drawing.Color.Empty;
			cmdCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
			cmdCancel.FlatAppearance.BorderSize = 0;
			cmdCancel.ForeColor = System.Drawing.Color.Black;
			cmdCancel.IsLightButton = true;
			cmdCancel.Name = "cmdCancel";
			cmdCancel.UseVisualStyleBackColor = false;
			cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
			resources.ApplyResources(cmdClose, "cmdClose");
			cmdClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cmdClose.BackColor = System.Drawing.Color.Green;
			cmdClose.BackColorGradientLower = System.Drawing.Color.Empty;
			cmdClose.FlatAppearance.BorderColor = System.Drawing.Color.White;
			cmdClose.FlatAppearance.BorderSize = 0;
			cmdClose.ForeColor = System.Drawing.Color.WhiteSmoke;
			cmdClose.IsLightButton = false;
			cmdClose.Name = "cmdClose";
			cmdClose.UseVisualStyleBackColor = false;
			cmdClose.Click += new System.EventHandler(cmdOK_Click);
			resources.ApplyResources(cbSurfTimeRestrictions, "cbSurfTimeRestrictions");
			cbSurfTimeRestrictions.Checked = true;
			cbSurfTimeRestrictions.CheckState = System.Windows.Forms.CheckState.Checked;
			cbSurfTimeRestrictions.Name = "cbSurfTimeRestrictions";
			cbSurfTimeRestrictions.UseVisualStyleBackColor = true;
			cbSurfTimeRestrictions.CheckedChanged += new System.EventHandler(cbSurfTimeRestrictions_CheckedChanged);
			// ucEasyLanguage1
			resources.ApplyResources(this.ucEasyLanguage1, "ucEasyLanguage1");
			this.ucEasyLanguage1.easyLanguageDescription = "el-schedules";
			this.ucEasyLanguage1.easyLanguageDescription_1 = "";
			this.ucEasyLanguage1.easyLanguageDescription_2 = "";
			this.ucEasyLanguage1.easyLanguageDescription_3 = "";
			this.ucEasyLanguage1.easyLanguageDescription_4 = "";
			this.ucEasyLanguage1.easyLanguageDescription_5 = "";
			this.ucEasyLanguage1.easyLanguageDescription_6 = "";
			this.ucEasyLanguage1.easyLanguageDescription_7 = "";
			this.ucEasyLanguage1.easyLanguageDescription_8 = "";
			this.ucEasyLanguage1.easyLanguageIndex = 0;
			this.ucEasyLanguage1.Name = "ucEasyLanguage1";
			// frmSchedules
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.White;
			ControlBox = false;
			this.Controls.Add(this.ucEasyLanguage1);
			Controls.Add(cmdTime6);
			Controls.Add(cmdTime5);
			Controls.Add(cmdTime4);
			Controls.Add(cmdTime3);
			Controls.Add(cmdTime2);
			Controls.Add(cmdTime1);
			Controls.Add(cmdTime0);
			Controls.Add(cbSurfTimeRestrictions);
			Controls.Add(button1);
			Controls.Add(label3);
			Controls.Add(ucDaySchedule7);
			Controls.Add(ucDaySchedule6);
			Controls.Add(ucDaySchedule5);
			Controls.Add(ucDaySchedule4);
			Controls.Add(ucDaySchedule3);
			Controls.Add(ucDaySchedule2);
			Controls.Add(ucDaySchedule1);
			Controls.Add(faqInfo);
			Controls.Add(lblAllDaysSame);
			Controls.Add(tableLayoutPanel1);
			Controls.Add(lblWizard);
			Controls.Add(cmdWizNext);
			Controls.Add(cmdWizCancel);
			Controls.Add(cmdWizBack);
			Controls.Add(cmdCancel);
			Controls.Add(cmbProfileName);
			Controls.Add(chkDefineForAllWeekdays);
			Controls.Add(cmdClose);
			Controls.Add(Headline);
			Controls.Add(subline);
			Controls.Add(pbRuler);
			Controls.Add(pbLogo);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmSchedules";
			ShowIcon = false;
			ShowInTaskbar = false;
			Load += new System.EventHandler(frmSchedules_Load);
			((System.ComponentModel.ISupportInitialize)pbLogo).EndInit();
			((System.ComponentModel.ISupportInitialize)pbRuler).EndInit();
			tableLayoutPanel1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Container that owns the tooltip component and is released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private PictureBox pbLogo;

		private PictureBox pbRuler;

		private Label subline;

		private Label Headline;

		private UIButton cmdClose;

		private CheckBox chkDefineForAllWeekdays;

		private ComboBox cmbProfileName;

		private UIButton cmdCancel;

		private UIButton cmdWizNext;

		private UIButton cmdWizCancel;

		private UIButton cmdWizBack;

		private Label lblWizard;

		private TableLayoutPanel tableLayoutPanel1;

		private Label lblWeekDay0;

		private Label lblWeekDay1;

		private Label lblWeekDay2;

		private Label lblWeekDay3;

		private Label lblWeekDay4;

		private Label lblWeekDay5;

		private Label lblWeekDay6;

		private Label lblAllDaysSame;

		private ToolTip toolTip1;

		private Button faqInfo;

		/// <summary>
		/// Holds both the first weekday column and, in single-schedule mode, the shared schedule.
		/// </summary>
		private ucDaySchedule ucDaySchedule1;

		private ucDaySchedule ucDaySchedule2;

		private ucDaySchedule ucDaySchedule3;

		private ucDaySchedule ucDaySchedule4;

		private ucDaySchedule ucDaySchedule5;

		private ucDaySchedule ucDaySchedule6;

		private ucDaySchedule ucDaySchedule7;

		private Label label3;

		private Button button1;

		private CheckBox cbSurfTimeRestrictions;

		/// <summary>
		/// Its Tag names lblWeekDay0, and in single-schedule mode it is the only edit button left
		/// visible.
		/// </summary>
		private Button cmdTime0;

		private Button cmdTime1;

		private Button cmdTime2;

		private Button cmdTime3;

		private Button cmdTime4;

		private Button cmdTime5;

		private Button cmdTime6;

		private ucEasyLanguage ucEasyLanguage1;
	}
}
