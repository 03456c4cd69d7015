/*
 * Prepares the plate database and lets the user open a plate from it. InitDatabase builds the
 * database manager, runs a version update on the file with the application version, and only then
 * loads the file and stores its path in the settings. Any failure shows an error that says the
 * program is closing, and returns false.
 */
using System;
using System.Windows.Forms;

using Robo2DB;

namespace Roboocyte2Plus
{
    public partial class MainForm : Form
    {
        #region DB MANAGEMENT

        private Boolean InitDatabase(String dbFile)
        {       
            try
            {
                dbMan = new Robo2DBManager(tableAdapterManager, roboocyte2DataSet);
                DBVersionUpdater updater = new DBVersionUpdater();
                updater.CreateUpdateTableR2V2();
                // The result is checked before dbMan.InitDatabase, so tables are never loaded from
                // a file whose update failed.
                DBUpdateResult updateRes  = updater.PerformDBUpdate(dbFile,dbMan,Application.ProductVersion);
                if (updateRes.Success == false)
                {
                    String errorTxt = updateRes.Message;
                    errorTxt += "\nClosing Program";
                    DisplayStandardErrorMessage(errorTxt);
                    return false;
                }
                dbMan.InitDatabase(dbFile);                
                // The path is stored only after the load succeeded.
                AppSettings.DatabaseFile = dbFile;
            }
            catch (System.Data.OleDb.OleDbException exc)
            {
                // This catch must stay above the general one, because C# requires the more
                // specific exception type first.
                DisplayStandardErrorMessage("Error loading database tables: " + exc.Message + "\nDatabase: " + dbFile + "\nClosing Program");
                return false;
            }
            catch (Exception exc)
            {
                DisplayStandardErrorMessage("Failed to initialize database.\nReason: " + exc.Message + "\nDatabase: " + dbFile + "\nClosing Program");
                return false;
            }            
            
            return true;
        }

        #endregion

        #region TOOL ACTIONS

        private void OnMenuFileOpenPlateClick(object sender, EventArgs e)
        {
            RoboGUI.DlgDBPlates dlgPlates = new RoboGUI.DlgDBPlates(roboocyte2DataSet, Robo2DB.Robo2DBManager.CurrentDatabase,roboinjectPlatesDirectory,roboocyte2PlatesDirectory,AppSettings.Roboocyte2PlusPlatesDirectory);
            // An OK with an empty selection loads nothing.
            if (dlgPlates.ShowDialog() == DialogResult.OK && dlgPlates.SelectedPlate != String.Empty)
            {
                LoadPlate(dlgPlates.SelectedPlate);
            }
            // The dialog is disposed whether or not a plate was chosen.
            dlgPlates.Dispose();
        }

        #endregion
    }
}
