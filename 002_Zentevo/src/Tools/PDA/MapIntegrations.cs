/*
 * Hands a latitude and longitude to one of two external map tools whose settings are read from
 * registry section "Init.Common" under the given manufacturer and application names. The
 * constructor loads both tools' settings, each first from CurrentUser and then from LocalMachine.
 * OpenTomTomNavigator writes the point as the only record of an ov2 file in the configured map
 * directory and starts the configured executable. OpenDradarioGetMap puts the point into a URL
 * template and then shows it or passes it to a process, as the configured mode says.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Zentevo.Tools.GPS;
using Zentevo.Tools.PDA;
using Zentevo.Tools.TTN;
using Zentevo.WindowsCE.Win32;

namespace Zentevo.Tools.PDA
{
    public class MapIntegrations
    {
        #region init

        string _manufacturer;
        string _appname;

        // tomtom

        string _ov2FileName;
        string _ttnAppFileName;
        string _ttnMapDirectory;

        // getmap

        string _dradarioGetMapUrl;
        int _dradarioGetMapMode;
        string _dradarioGetMapExecutable;

        /// <summary>
        /// Both initializers run for CurrentUser before LocalMachine and write into the same fields
        /// each time.
        /// </summary>
        public MapIntegrations(string manufacturer, string appname)
        {
            _manufacturer = manufacturer;
            _appname = appname;
            InitializeTomTomNavigator(RegistryHiveKey.CurrentUser);
            InitializeTomTomNavigator(RegistryHiveKey.LocalMachine);
            InitializeDradarioGetMap(RegistryHiveKey.CurrentUser);
            InitializeDradarioGetMap(RegistryHiveKey.LocalMachine);
        }

        #endregion

        #region tomtom

        /// <summary>
        /// Counts as available whenever the map directory differs from the empty string that
        /// Transfer is given as its default.
        /// </summary>
        public bool HasTomTomNavigator
        {
            get { return _ttnMapDirectory != string.Empty; }
        }

        void InitializeTomTomNavigator(RegistryHiveKey mode)
        {
            Registry reg = new Registry(_manufacturer, _appname);
            reg.Location = mode;
            reg.Section = "Init.Common";
            reg.Transfer("TTNExecutable", ref _ttnAppFileName, string.Empty);
            reg.Transfer("TTNMapDirectory", ref _ttnMapDirectory, string.Empty);
            // The ov2 path is built only when there is a map directory; otherwise _ov2FileName
            // keeps whatever it held before.
            if (HasTomTomNavigator)
                _ov2FileName = Path.Combine(_ttnMapDirectory, "Rosebud.ov2");
        }

        /// <summary>
        /// Needs a map directory, because without one _ov2FileName may still be null when Poi opens
        /// it.
        /// </summary>
        public void OpenTomTomNavigator(int latitude, int longitude)
        {
            Poi poi = new Poi(_ov2FileName);
            Place place = new Place();
            place.latitude = latitude;
            place.longitude = longitude;
            DateTime now = DateTime.Now;
            // The name is "D", month and day, "T", then hour, minute and second, each padded to
            // two digits, giving a fixed 12-character name.
            place.name = string.Format("D{0}{1}T{2}{3}{4}", now.Month.ToString("d2"), now.Day.ToString("d2"), now.Hour.ToString("d2"), now.Minute.ToString("d2"), now.Second.ToString("d2"));
            // WriteSinglePlace recreates the file, so any earlier content is replaced by this one
            // record.
            poi.WriteSinglePlace(place);

            // With no executable configured, only a message box confirms the written point.
            if (_ttnAppFileName != string.Empty)
                System.Diagnostics.Process.Start(_ttnAppFileName, string.Empty);
            else
                MessageBox.Show("Position gesetzt.", _appname, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        #endregion

        #region getmap

        public bool HasDradarioGetMap
        {
            get { return _dradarioGetMapUrl != string.Empty; }
        }

        void InitializeDradarioGetMap(RegistryHiveKey mode)
        {
            
            Registry reg = new Registry(_manufacturer, _appname);
            reg.Location = mode;
            reg.Section = "Init.Common";
            reg.Transfer("DradarioGetMapUrl", ref _dradarioGetMapUrl, string.Empty);
            reg.Transfer("DradarioGetMapMode", ref _dradarioGetMapMode, 0);
            // Unlike the other settings, the executable is given "iexplore.exe" as Transfer's
            // default.
            reg.Transfer("DradarioGetMapExecutable", ref _dradarioGetMapExecutable, "iexplore.exe");
        }

        /// <summary>
        /// This is CreateProcess from coredll, the Windows CE system library; the call below passes
        /// only an image name and a command line.
        /// </summary>
        [DllImport("coredll")]
	    private static extern bool CreateProcess(string pszImageName, string pszCmdLine, IntPtr psaProcess, IntPtr psaThread, int fInheritHandles, int fdwCreate, IntPtr pvEnvironment, IntPtr pszCurDir, IntPtr  psiStartInfo, object pi);

        public void OpenDradarioGetMap(int latitude, int longitude)
        {
            string url = _dradarioGetMapUrl;
            // "d6" and "d7" pad to at least six and seven digits: latitude 48123 becomes "048123"
            // and longitude 812345 becomes "0812345"; each placeholder is replaced wherever it
            // occurs.
            url = url.Replace("{LAT}", latitude.ToString("d6"));
            url = url.Replace("{LON}", longitude.ToString("d7"));

            // Mode 2 and any value outside 0 to 2 end in an error message box instead of an
            // action.
            if (_dradarioGetMapMode == 0) // only MessageBox
                MessageBox.Show(url, _appname);
            else if (_dradarioGetMapMode == 1) // internet explorer process
                CreateProcess(_dradarioGetMapExecutable, url, IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, null);
            else if (_dradarioGetMapMode == 2)
                MessageBox.Show(string.Format("Mode {0} not implemented.", _dradarioGetMapMode), _appname, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            else // invalid mode
                MessageBox.Show(string.Format("Ungültiger vendor.example/GetMap-Modus: {0}", _dradarioGetMapMode), _appname, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }

        #endregion
    }
}
