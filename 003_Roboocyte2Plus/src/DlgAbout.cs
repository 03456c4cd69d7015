/*
 * Shows a fixed-size about box whose labels take the product name and version from the application
 * and the database version from the caller.
 */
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
      // Must run first, because it creates the labels that the next lines fill.
      InitializeComponent();
      Text = "About " + Application.ProductName;
      labelProduct.Text = Application.ProductName;
      labelVersion.Text = "Version " + Application.ProductVersion;
      labelDBVersion.Text = "Database version " + dbVersion;
    }

    private void InitializeComponent()
    {
      pictureBoxLogo = new PictureBox();
      labelProduct = new Label();
      labelVersion = new Label();
      labelDBVersion = new Label();
      buttonOK = new Button();

      // pictureBoxLogo
      pictureBoxLogo.Image = Properties.Resources.Roboocyte2__Logo;
      pictureBoxLogo.Location = new Point(12, 12);
      pictureBoxLogo.Size = new Size(48, 48);
      pictureBoxLogo.SizeMode = PictureBoxSizeMode.Zoom;

      // labelProduct
      labelProduct.Location = new Point(72, 12);
      labelProduct.AutoSize = true;
      labelProduct.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);

      // labelVersion
      labelVersion.Location = new Point(72, 40);
      labelVersion.AutoSize = true;

      // labelDBVersion
      labelDBVersion.Location = new Point(72, 62);
      labelDBVersion.AutoSize = true;

      // buttonOK
      buttonOK.Text = "OK";
      buttonOK.DialogResult = DialogResult.OK;
      buttonOK.Location = new Point(207, 96);
      buttonOK.Size = new Size(75, 23);

      // DlgAbout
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
