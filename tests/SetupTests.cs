/*
 * Tests drive the setup dialog against the real install folder, Start Menu and desktop, so they
 * check actual files on disk. The constructor cleans up and shows the window, and Dispose closes
 * it and cleans up again. Controls are found by the start of their Spanish caption. A started.txt
 * file in the install folder is taken as the sign that the installed app ran.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Drives the dialog as Main creates it; each test starts with nothing installed and removes what it installed.
public sealed class SetupTests : IDisposable {
  private static readonly string Exe = Path.Combine(SetupProgram.InstallDir, "BarberControl.exe");
  private static readonly string Started = Path.Combine(SetupProgram.InstallDir, "started.txt");
  private static readonly string StartMenuLink = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Windows", "Start Menu", "Programs", "BarberControl.url");
  private static readonly string DesktopLink = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "BarberControl.url");
  private readonly SetupWindow window = new SetupWindow();

  public SetupTests() { Clean(); window.Show(); }

  public void Dispose() { window.Dispose(); Clean(); }

  private static void Clean() {
    // The failure test leaves a plain file at the install path, and Directory.Delete would not
    // remove it.
    if (File.Exists(SetupProgram.InstallDir)) File.Delete(SetupProgram.InstallDir);
    if (Directory.Exists(SetupProgram.InstallDir)) Directory.Delete(SetupProgram.InstallDir, true);
    File.Delete(StartMenuLink); File.Delete(DesktopLink);
  }

  /// <summary>
  /// Single throws when no control, or more than one, has this prefix, so an ambiguous caption
  /// fails the test.
  /// </summary>
  private T Find<T>(string text) where T : Control => window.Controls.OfType<T>().Single(c => c.Text.StartsWith(text));

  private void AssertStatus(string text) => Assert.Single(window.Controls.OfType<Label>(), l => l.Text.StartsWith(text));

  [Fact]
  public void CancelClosesTheWindow() {
    // Both options start checked.
    Assert.True(Find<CheckBox>("Crear").Checked && Find<CheckBox>("Abrir").Checked);
    Find<Button>("Cancelar").PerformClick();
    Assert.True(window.IsDisposed);
  }

  [Fact]
  public void InstallWithBothOptionsAddsShortcutsStartsTheAppAndThenOnlyCloses() {
    var install = Find<Button>("Instalar");
    install.PerformClick();
    AssertStatus("Instalación completada");
    var url = "URL=" + new Uri(Exe).AbsoluteUri;
    Assert.Contains(url, File.ReadAllText(StartMenuLink));
    Assert.Contains(url, File.ReadAllText(DesktopLink));
    // The app starts asynchronously, so this polls for its marker file for up to 10 seconds.
    Assert.True(SpinWait.SpinUntil(() => File.Exists(Started), 10000));
    Assert.Equal("Listo", install.Text);
    // With the exe gone, a second click that reinstalled would recreate it, so the final assert
    // shows that the click only closes.
    File.Delete(Exe);
    install.PerformClick();
    Assert.True(window.IsDisposed);
    Assert.False(File.Exists(Exe));
  }

  [Fact]
  public void InstallWithoutOptionsAddsNoDesktopShortcutAndStartsNothing() {
    Find<CheckBox>("Crear").Checked = false; Find<CheckBox>("Abrir").Checked = false;
    Find<Button>("Instalar").PerformClick();
    Assert.True(File.Exists(StartMenuLink));
    Assert.False(File.Exists(DesktopLink));
    // The wait gives a launched app time to write its marker before its absence is checked.
    Thread.Sleep(3000);
    Assert.False(File.Exists(Started));
  }

  [Fact]
  public void FailedInstallEnablesTheControlsForARetry() {
    // Creating the parent first lets a file take the install folder's path, which makes the
    // install fail.
    Directory.CreateDirectory(Path.GetDirectoryName(SetupProgram.InstallDir));
    File.WriteAllText(SetupProgram.InstallDir, "");
    Find<CheckBox>("Abrir").Checked = false;
    var install = Find<Button>("Instalar");
    install.PerformClick();
    AssertStatus("No se pudo instalar");
    Assert.True(install.Enabled && Find<CheckBox>("Crear").Enabled && Find<CheckBox>("Abrir").Enabled);
    File.Delete(SetupProgram.InstallDir);
    install.PerformClick();
    AssertStatus("Instalación completada");
    Assert.True(File.Exists(Exe));
  }
}
