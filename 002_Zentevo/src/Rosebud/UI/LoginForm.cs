/*
 * Shows a keypad dialog for entering a numeric password of a given length. The constructor presets
 * the result to Cancel, creates a PasswordHelper for that length and passes Initialize, which
 * builds the buttons and the label, to InitializeTool. Each digit button hands the form, the label
 * and its digit to PasswordHelper.AddNumber, the back button hands the label to Back, and X closes
 * with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevo.Windows.Forms;
using Zentevo.Rosebud.Client;

namespace Zentevo.Rosebud.UI
{
	/// <summary>
	/// Loginform zur Eingabe des Passwortes
	/// </summary>
	public class LoginForm : Form
	{
        /// <summary>
        /// Holds the entered digits, and the form keeps no copy of its own, so Password always
        /// reads from here.
        /// </summary>
        private readonly PasswordHelper _passwordHelper;

        private Button ButtonNull;
		private Button ButtonOne;
		private Button ButtonTwo;
		private Button ButtonThree;
		private Button ButtonFour;
		private Button ButtonFive;
		private Button ButtonSix;
		private Button ButtonSeven;
		private Button ButtonEight;
		private Button ButtonNine;
		private Button ButtonBack;
		private Label PasswordLabel;
	    private Button ButtonAbort;

        /// <summary> 
        /// Konstruktor des Loginformes
        /// </summary>
        /// <param name="passwordLength">Länge des Passwortes</param>
		public LoginForm(int passwordLength)
		{
			// The result starts as Cancel, so the form reports Cancel unless something later sets
			// another result, such as the helper that receives this form.
			DialogResult = DialogResult.Cancel;
			_passwordHelper = new PasswordHelper(passwordLength);
			// InitializeComponent is called nowhere else, so the controls exist only once
			// InitializeTool has run this delegate.
			new InitializeTool(new InitializeFunction(Initialize));
		}

		/// <summary>
		/// Passwort
		/// </summary>
        public string Password
        {
            get { return _passwordHelper.Password; }
        }

        private void InitializeComponent()
        {
            ButtonOne = new System.Windows.Forms.Button();
            ButtonTwo = new System.Windows.Forms.Button();
            ButtonThree = new System.Windows.Forms.Button();
            ButtonSix = new System.Windows.Forms.Button();
            ButtonFour = new System.Windows.Forms.Button();
            ButtonFive = new System.Windows.Forms.Button();
            ButtonEight = new System.Windows.Forms.Button();
            ButtonSeven = new System.Windows.Forms.Button();
            ButtonNine = new System.Windows.Forms.Button();
            ButtonBack = new System.Windows.Forms.Button();
            ButtonAbort = new System.Windows.Forms.Button();
            ButtonNull = new System.Windows.Forms.Button();
            PasswordLabel = new System.Windows.Forms.Label();
           
            //
            //ButtonOne
            //
            ButtonOne.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonOne.Location = new Point(24, 48);
            ButtonOne.Size = new Size(56, 48);
            ButtonOne.Text = "1";
            ButtonOne.Click += new System.EventHandler(ButtonOne_Click);
            //
            //ButtonTwo
            //
            ButtonTwo.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonTwo.Location = new Point(88, 48);
            ButtonTwo.Size = new Size(56, 48);
            ButtonTwo.Text = "2";
            ButtonTwo.Click += new System.EventHandler(ButtonTwo_Click);
            //
            //ButtonThree
            //
            ButtonThree.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonThree.Location = new Point(152, 48);
            ButtonThree.Size = new Size(56, 48);
            ButtonThree.Text = "3";
            ButtonThree.Click += new System.EventHandler(ButtonThree_Click);
            //
            //ButtonSix
            //
            ButtonSix.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonSix.Location = new Point(152, 104);
            ButtonSix.Size = new Size(56, 48);
            ButtonSix.Text = "6";
            ButtonSix.Click += new System.EventHandler(ButtonSix_Click);
            //
            //ButtonFour
            //
            ButtonFour.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonFour.Location = new Point(24, 104);
            ButtonFour.Size = new Size(56, 48);
            ButtonFour.Text = "4";
            ButtonFour.Click += new System.EventHandler(ButtonFour_Click);
            //
            //ButtonFive
            //
            ButtonFive.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonFive.Location = new Point(88, 104);
            ButtonFive.Size = new Size(56, 48);
            ButtonFive.Text = "5";
            ButtonFive.Click += new System.EventHandler(ButtonFive_Click);
            //
            //ButtonEight
            //
            ButtonEight.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonEight.Location = new Point(88, 160);
            ButtonEight.Size = new Size(56, 48);
            ButtonEight.Text = "8";
            ButtonEight.Click += new System.EventHandler(ButtonEight_Click);
            //
            //ButtonSeven
            //
            ButtonSeven.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonSeven.Location = new Point(24, 160);
            ButtonSeven.Size = new Size(56, 48);
            ButtonSeven.Text = "7";
            ButtonSeven.Click += new System.EventHandler(ButtonSeven_Click);
            //
            //ButtonNine
            //
            ButtonNine.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonNine.Location = new Point(152, 160);
            ButtonNine.Size = new Size(56, 48);
            ButtonNine.Text = "9";
            ButtonNine.Click += new System.EventHandler(ButtonNine_Click);
            //
            //ButtonBack
            //
            ButtonBack.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonBack.Location = new Point(24, 216);
            ButtonBack.Size = new Size(56, 48);
            ButtonBack.Text = "<";
            ButtonBack.Click += new System.EventHandler(ButtonBack_Click);
            //
            //ButtonAbort
            //
            ButtonAbort.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonAbort.Location = new Point(152, 216);
            ButtonAbort.Size = new Size(56, 48);
            ButtonAbort.Text = "X";
            ButtonAbort.Click += new System.EventHandler(ButtonAbort_Click);
            //
            //ButtonNull
            //
            ButtonNull.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            ButtonNull.Location = new Point(88, 216);
            ButtonNull.Size = new Size(56, 48);
            ButtonNull.Text = "0";
            ButtonNull.Click += new System.EventHandler(ButtonNull_Click);
            //
            //PasswordLabel
            //
            PasswordLabel.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            PasswordLabel.Location = new Point(8, 12);
            PasswordLabel.Size = new Size(224, 25);
            PasswordLabel.Text = "-";
            PasswordLabel.TextAlign = ContentAlignment.TopCenter;
            
            this.ControlBox = false;
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.ButtonOne);
            this.Controls.Add(this.ButtonTwo);
            this.Controls.Add(this.ButtonThree);
            this.Controls.Add(this.ButtonSix);
            this.Controls.Add(this.ButtonFour);
            this.Controls.Add(this.ButtonFive);
            this.Controls.Add(this.ButtonEight);
            this.Controls.Add(this.ButtonSeven);
            this.Controls.Add(this.ButtonNine);
            this.Controls.Add(this.ButtonBack);
            this.Controls.Add(this.ButtonAbort);
            this.Controls.Add(this.ButtonNull);
            this.Text = "Rosebud Login";
        }
		
        private void Initialize()
        {
            InitializeComponent();
        }

		#region Keypad
        private void ButtonNull_Click(object sender, EventArgs e)
        {
            // The 0 key adds digit 0, and the other digit keys follow the same pattern with their
            // own digit.
            _passwordHelper.AddNumber(this, PasswordLabel, 0);
        }

		private void ButtonOne_Click(object sender, EventArgs e)
		{
            _passwordHelper.AddNumber(this, PasswordLabel, 1);
		}

		private void ButtonTwo_Click(object sender, EventArgs e)
		{
            _passwordHelper.AddNumber(this, PasswordLabel, 2);
		}

		private void ButtonThree_Click(object sender, EventArgs e)
		{
            _passwordHelper.AddNumber(this, PasswordLabel, 3);
		}

		private void ButtonFour_Click(object sender, EventArgs e)
		{
            _passwordHelper.AddNumber(this, PasswordLabel, 4);
		}

		private void ButtonFive_Click(object sender, EventArgs e)
		{
            _passwordHelper.AddNumber(this, PasswordLabel, 5);
		}

		private void ButtonSix_Click(object sender, EventArgs e)
		{
            _passwordHelper.AddNumber(this, PasswordLabel, 6);
		}

		private void ButtonSeven_Click(object sender, EventArgs e)
		{
            _passwordHelper.AddNumber(this, PasswordLabel, 7);
		}

		private void ButtonEight_Click(object sender, EventArgs e)
		{
            _passwordHelper.AddNumber(this, PasswordLabel, 8);
		}

		private void ButtonNine_Click(object sender, EventArgs e)
		{
            _passwordHelper.AddNumber(this, PasswordLabel, 9);
		}

		private void ButtonAbort_Click(object sender, EventArgs e)
		{
			// ControlBox is false, so this key is the form's own close button, and setting Cancel
			// first keeps the result Cancel whatever was set before.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void ButtonBack_Click(object sender, EventArgs e)
		{
            _passwordHelper.Back(PasswordLabel);
		}
		#endregion
	}
}
