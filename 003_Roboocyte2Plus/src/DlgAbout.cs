using System;
using System.Drawing;
using System.Windows.Forms;

namespace Roboocyte2Plus
{
  /// <summary>
  /// About box: product name and version, and the version of the database in use.
  /// </summary>
  public class DlgAbout : Form
  {
    private PictureBox pictureBoxLogo;
    private Label labelProduct;
    private Label labelVersion;
    private Label labelDBVersion;
    private Button buttonOK;

    /// <param name="dbVersion">Version of the open database, "N/A" without one</param>
    public DlgAbout(string dbVersion)
    {
      InitializeComponent();
      Text = "About " + Application.ProductName;
      labelProduct.Text = Application.ProductName;
      labelVersion.Text = "Version " + Application.ProductVersion;
      labelDBVersion.Text = "Database version " + dbVersion;
    }

    private void InitializeComponent()
    {
      pictureBoxLogo = new PictureBox { Image = Properties.Resources.Roboocyte2__Logo, Location = new Point(12, 12), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom };
      labelProduct = new Label { Location = new Point(72, 12), AutoSize = true, Font = new Font(Font.FontFamily, 12F, FontStyle.Bold) };
      labelVersion = new Label { Location = new Point(72, 40), AutoSize = true };
      labelDBVersion = new Label { Location = new Point(72, 62), AutoSize = true };
      buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(207, 96), Size = new Size(75, 23) };
      Controls.AddRange(new Control[] { pictureBoxLogo, labelProduct, labelVersion, labelDBVersion, buttonOK });
      AcceptButton = buttonOK;
      ClientSize = new Size(294, 131);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
    }
  }
}
