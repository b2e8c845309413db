using System;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// Starts the setup dialog and installs BarberControl for the current user.
/// </summary>
internal static class SetupProgram {
  // Under the user's own profile, so no admin rights are needed.
  internal static readonly string InstallDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs", "BarberControl");

  [STAThread]
  private static void Main() {
    Application.EnableVisualStyles();
    Application.Run(new SetupWindow());
  }

  /// <summary>Writes the app into InstallDir and adds its shortcuts; any failure throws.</summary>
  internal static void Install(bool desktopShortcut) {
    Directory.CreateDirectory(InstallDir);
    var exe = Path.Combine(InstallDir, "BarberControl.exe");
    using (var app = typeof(SetupProgram).Assembly.GetManifestResourceStream("BarberControl.exe"))
    using (var file = File.Create(exe)) { app.CopyTo(file); }
    // SpecialFolder.Programs is empty under Mono, so build the path Windows keeps it at.
    AddShortcut(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Windows", "Start Menu", "Programs"), exe);
    if (desktopShortcut) AddShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), exe);
  }

  // A .lnk needs COM, so the shortcut is a plain-text Internet shortcut to the exe.
  private static void AddShortcut(string folder, string exe) {
    Directory.CreateDirectory(folder);
    File.WriteAllText(Path.Combine(folder, "BarberControl.url"), "[InternetShortcut]\r\nURL=" + new Uri(exe).AbsoluteUri + "\r\n");
  }
}
