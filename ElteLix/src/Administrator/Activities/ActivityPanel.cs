using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.Properties;

namespace ElteLix.Administrator.Activities {
  class ActivityPanel:Controls.CollapsablePanel
  {
      Controls.RibbonMenuButton activityButton;
      Controls.ComboBox activityComboBox;

      public ActivityDetail activityDetail;

      public ActivityPanel(){
          ExpandImage =  Icon.ToBitmap();
          CollapseImage = ElteLix.Administrator.Properties.Resources.ActivityBack;
          BackgroundShape_C1 =  Color.Aquamarine;
          BackgroundShape_C2 = Color.WhiteSmoke;
          SelectableItemBackground_C1 = BottomBar.BackColor;
          SelectableItemBackground_C2 = TopBar.BackColor;
          LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
          TabHeight =  3 + TopBar.Bottom;
          BaseColor =  default(Color);
          Size =  new Size(100, 70);
          Padding =  new Padding( 11, 7, 11, 2);
          ActivityTransition =  true;
          AnimationSpeed =  ElteLix.Administrator.Controls.AnimationSpeed.Fast;
          ItemColor =  SystemColors.ControlDark;
          HotTrackStyle =  ElteLix.Administrator.Controls.HotTrackStyle.Normal;
          Location = new Point(0, 25);//So there is no space between bread crumb bar
          BackImage =  false;
          CaptionImage =  Resources.ActivityToolStripItem;
          CaptionPadding =  new Padding( 5, TopBar.Height + 1, 0, 0);
          Rounded =  false;
          Dock =  DockStyle.Left;
          activityDetail = new ActivityDetail();
          this.Controls.Add(activityDetail);
          activityDetail.Location = new System.Drawing.Point(Padding.Left, Padding.Left);
          activityDetail.Width = Width - Padding.Right;
          activityDetail.Padding = new Padding(5);
          ActivityControlCentre.activityChanged += new ActivityControlCentre.ActivityChanged(ActivityActionChanged);
          ActivityControlCentre.activityActionChanged += new ActivityControlCentre.ActivityActionChanged(ActivityActionChanged);
          ActivityControlCentre.setActivityExpanded += new ActivityControlCentre.SetActivityExpanded(SetActivityExpanded);
          CreateActivityButton();
          UpdateControlSurface();
          activityDetail.SizeChanged += new System.EventHandler(activityDetail_SizeChanged);
      }

      public void UpdateControlSurface() {
          activityDetail.dataGridViewButtonDeleteColumn.MinimumWidth = activityDetail.dataGridViewButtonDeleteColumn.Width;
      }

      private void activityDetail_SizeChanged(object sender, System.EventArgs e) {
          this.Width = activityDetail.Width + this.Padding.Vertical;
          foreach(ElteLix.Administrator.Controls.RibbonButton ribbonButton in this.Buttons) {
            ribbonButton.Width = this.Width - this.Padding.Vertical;
          }
      }

      private void CreateActivityButton() {
          System.Drawing.Image actIcon = Resources.Activity;
          System.Drawing.Image actExpIcon = Resources.Activity;
          System.Drawing.Image actDisIcon = Resources.ActivityDisabled;

          activityButton =
              new Controls.RibbonMenuButton() {
                  Image = actIcon,
                  HotTrackImage = actExpIcon,
                  DisabledImage = actDisIcon,
                  ImageAlign = ElteLix.Administrator.Controls.ImageAlign.Center,
                  ToolTipText = "Activities",
                  AlwaysCheckState = true,
                  ShowExpandCue = true,
                  MenuAlignment = ElteLix.Administrator.Controls.MenuAlignment.Bottom,
                  RoundState = ElteLix.Administrator.Controls.RoundState.All
              };
          activityButton.RoundRadius = 8;
          activityButton.Click += new System.EventHandler(activityButton_Click);

          activityComboBox =
              new Controls.ComboBox();
          activityComboBox.DropDownClosed += new System.EventHandler(
              activityComboBox_DropDownClosed);
          activityComboBox.DropDown += new System.EventHandler(
              (dropDownSender, dropDownArgs) => SetComboScrollWidth(dropDownSender));
          activityComboBox.SelectedValueChanged += new System.EventHandler(
              activityComboBox_SelectedValueChanged);
          activityButton.DropDownControls.Add(activityComboBox);
          Buttons.Add(activityButton);
      }

      private void activityComboBox_DropDownClosed(object sender, System.EventArgs e) {
          // Set the selected index to the first item (ALl)
          if(ActivityControlCentre.newActivity != 0 && activityComboBox.Items.Count > 0)
            activityComboBox.SelectedIndex = 0;
      }

      private void SetComboScrollWidth(object sender) {
          System.Windows.Forms.ToolStripDropDown tsp = new System.Windows.Forms.ToolStripDropDown();
          tsp.Items.Add(new System.Windows.Forms.ToolStripControlHost(activityComboBox));
          tsp.AutoSize = false;
          tsp.Size = activityComboBox.Size;
          tsp.Padding = activityComboBox.Margin = System.Windows.Forms.Padding.Empty;
          tsp.Show();
      }

      private void updateActivityButtonWidth(){
          if( String.IsNullOrEmpty(activityButton.Text)) {
              activityButton.Width = 60;
          } else {
              activityButton.Width = activityButton.Text.Length * 9 + 7 + 20;
          }
      }

      private void activityComboBox_SelectedValueChanged(object sender, System.EventArgs e) {
          ActivityControlCentre.SelectLogType((ElteLix.Uniprint.BaseComClient.PSComService.ELogType)
             activityComboBox.SelectedValue);
      }

      private void activityButton_Click(object sender, System.EventArgs e) {
          this.Expanded = activityButton.ButtonPressed;
      }

      private void panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
      }
                                                                        
      private void ActivityActionChanged() {
          activityButton.Text = ActivityControlCentre.ActivityButtonText;
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public override bool Expanded {
          get {
              return base.Expanded;
          }
          set {
              base.Expanded = value;
              activityButton.ButtonPressed = value;
          }
      }

      private void SetActivityExpanded(bool activityExpanded) {
          Expanded = activityExpanded;
      }

  }
}
