/*
 * Dialog that edits whether a custom current replaces the automatic one, and its value. Every
 * radio or text change rebuilds Settings. Auto gives (false, 0), custom with parseable text gives
 * (true, value), and unparseable text marks the amp label with an error and leaves Settings at its
 * last value.
 */
using System;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
	public class GetIDemSettingsForm : Form
	{
		public class IDemSettings
		{
			/// <summary>
			/// The flag is mutable but the current is readonly, so a new value means a new
			/// instance.
			/// </summary>
			private bool _useCustomCurrentValue;

			public bool UseCustomCurrentValue
			{
				get { return _useCustomCurrentValue; }
				set { _useCustomCurrentValue = value; }
			}

			private readonly double _customCurrent;

			public double CustomCurrent
			{
				get { return _customCurrent; }
			}

			public IDemSettings(bool custom, double value)
			{
				_useCustomCurrentValue = custom;
				_customCurrent = value;
			}
		}

		/// <summary>
		/// Matches the designer, where the auto radio starts checked.
		/// </summary>
		private IDemSettings _settings = new IDemSettings( false, 0 );
		private System.ComponentModel.IContainer components;

		private Label _lblDescription;
		private RadioButton _radioAuto;
		private RadioButton _radioCustom;
		private TextBox _tbInput;
		private Label _lblAmp;
		private Button _btnOk;
		private Button _btnCancel;
		private ErrorProvider _errorProvider;

		public GetIDemSettingsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Example: (true, 2.5) checks custom, text "2.5", and Settings becomes (true, 2.5);
		/// (false, 7) keeps auto, and the final ToggleTextBoxState turns Settings into (false, 0).
		/// </summary>
		public GetIDemSettingsForm( IDemSettings settings )
			: this()
		{
			_settings = settings;
			_radioCustom.Checked = _settings.UseCustomCurrentValue;
			_tbInput.Text = _settings.CustomCurrent.ToString();
			ToggleTextBoxState();
		}

		public IDemSettings Settings
		{
			get { return _settings; }
		}

		private void _btnOk_Click( object sender, EventArgs e )
		{
		}

		private void _tbInput_TextChanged( object sender, EventArgs e )
		{
			CheckIfError();
		}

		private void CheckIfError()
		{
			// Cleared first so only the current input's error is shown.
			_errorProvider.SetError( _lblAmp, "" );
			if ( _radioCustom.Checked )
			{
				if ( IsValidNumber( _tbInput.Text ) )
				{
					// double.Parse uses the same current culture as TryParse in IsValidNumber, so
					// accepted text parses here.
					_settings = new IDemSettings( true, double.Parse( _tbInput.Text ) );
				}
				else
				{
					_errorProvider.SetError( _lblAmp, Localization.GetString("InvalidNumberInput") );
				}
			}
			else
			{
				_settings = new IDemSettings( false, 0 );
			}
		}

		private bool IsValidNumber( string inputValue )
		{
            if (inputValue.IsNullOrEmpty())
				return false;
			try
			{
				double number = 0;
				return double.TryParse( inputValue, out number );
			}
			catch
			{
				return false;
			}
		}

		private void _radioAuto_CheckedChanged( object sender, EventArgs e )
		{
			ToggleTextBoxState();
		}

		private void _radioCustom_CheckedChanged( object sender, EventArgs e )
		{
			ToggleTextBoxState();
		}

		private void ToggleTextBoxState()
		{
			// Switching to auto disables the box, and the recheck clears any error and resets
			// Settings.
			_tbInput.Enabled = _radioCustom.Checked;
			CheckIfError();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetIDemSettingsForm));
			this._lblDescription = new System.Windows.Forms.Label();
			this._radioAuto = new System.Windows.Forms.RadioButton();
			this._radioCustom = new System.Windows.Forms.RadioButton();
			this._tbInput = new System.Windows.Forms.TextBox();
			this._lblAmp = new System.Windows.Forms.Label();
			this._btnOk = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// _lblDescription
			// 
			resources.ApplyResources(this._lblDescription, "_lblDescription");
			this._lblDescription.Name = "_lblDescription";
			// 
			// _radioAuto
			// 
			resources.ApplyResources(this._radioAuto, "_radioAuto");
			this._radioAuto.Checked = true;
			this._radioAuto.Name = "_radioAuto";
			this._radioAuto.TabStop = true;
			this._radioAuto.UseVisualStyleBackColor = true;
			this._radioAuto.CheckedChanged += new System.EventHandler(this._radioAuto_CheckedChanged);
			// 
			// _radioCustom
			// 
			resources.ApplyResources(this._radioCustom, "_radioCustom");
			this._radioCustom.Name = "_radioCustom";
			this._radioCustom.UseVisualStyleBackColor = true;
			this._radioCustom.CheckedChanged += new System.EventHandler(this._radioCustom_CheckedChanged);
			// 
			// _tbInput
			// 
			resources.ApplyResources(this._tbInput, "_tbInput");
			this._tbInput.Name = "_tbInput";
			this._tbInput.TextChanged += new System.EventHandler(this._tbInput_TextChanged);
			// 
			// _lblAmp
			// 
			resources.ApplyResources(this._lblAmp, "_lblAmp");
			this._lblAmp.Name = "_lblAmp";
			// 
			// _btnOk
			// 
			resources.ApplyResources(this._btnOk, "_btnOk");
			this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOk.Name = "_btnOk";
			this._btnOk.UseVisualStyleBackColor = true;
			this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
			// 
			// _btnCancel
			// 
			resources.ApplyResources(this._btnCancel, "_btnCancel");
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			// 
			// _errorProvider
			// 
			this._errorProvider.ContainerControl = this;
			// 
			// GetIDemSettingsForm
			// 
			this.AcceptButton = this._btnOk;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this._btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOk);
			this.Controls.Add(this._lblAmp);
			this.Controls.Add(this._tbInput);
			this.Controls.Add(this._radioCustom);
			this.Controls.Add(this._radioAuto);
			this.Controls.Add(this._lblDescription);
			this.Name = "GetIDemSettingsForm";
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
