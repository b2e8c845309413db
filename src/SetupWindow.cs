/*
 * Shows a fixed-size setup dialog that asks whether to create a desktop shortcut and whether to
 * open the app afterwards, then runs the install when the main button is pressed. The constructor
 * places every control at absolute coordinates and wires both buttons. InstallClick reads the two
 * checkboxes, calls SetupProgram.Install and reports the outcome through the status label. On
 * success the install button is rewired to close the window; on failure the controls are
 * re-enabled so the user can try again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

internal sealed class SetupWindow : Form {
  private readonly CheckBox desktop;
  private readonly CheckBox launch;
  private readonly Button install;
  private readonly Label status;

  public SetupWindow() {
    Text = "Instalar BarberControl";
    ClientSize = new Size(540, 465);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    StartPosition = FormStartPosition.CenterScreen;
    // The icon is read from an embedded manifest resource, and the stream is disposed once the
    // Icon has been built from it.
    using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("BarberControl.ico")) { Icon = new Icon(stream); }
    BackColor = Color.FromArgb(20, 32, 25);
    ForeColor = Color.FromArgb(237, 239, 226);
    Font = new Font("Segoe UI", 10F);
    AutoScaleMode = AutoScaleMode.Dpi;
    var eyebrow = new Label {
      Text = "BARBERCONTROL · WINDOWS", Location = new Point(32, 30), AutoSize = true,
      ForeColor = Color.FromArgb(205, 181, 122), Font = new Font("Segoe UI", 9F, FontStyle.Bold)
    };
    var title = new Label { Text = "Tu negocio, más cerca.", Location = new Point(29, 63), Size = new Size(480, 47), Font = new Font("Segoe UI", 25F, FontStyle.Bold) };
    var text = new Label { Text = "Instalá BarberControl para acceder a tu agenda, servicios y finanzas desde el escritorio.", Location = new Point(32, 122), Size = new Size(465, 53) };
    var requirements = new Label {
      Text = "Windows 10/11 · Microsoft Edge · Conexión a internet\nSe instala solo para tu usuario. No requiere permisos de administrador.",
      Location = new Point(32, 186), Size = new Size(465, 55), ForeColor = Color.FromArgb(166, 185, 160), Font = new Font("Segoe UI", 9F)
    };
    desktop = new CheckBox { Text = "Crear acceso directo en el escritorio", Location = new Point(32, 255), Size = new Size(465, 28), Checked = true };
    launch = new CheckBox { Text = "Abrir BarberControl al terminar", Location = new Point(32, 286), Size = new Size(465, 28), Checked = true };
    status = new Label { Text = "Tus datos y pagos se gestionan en la web oficial.", Location = new Point(32, 336), Size = new Size(465, 40), ForeColor = Color.FromArgb(170, 186, 160), Font = new Font("Segoe UI", 9F) };
    install = new Button { Text = "Instalar BarberControl", Location = new Point(285, 395), Size = new Size(222, 40), FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(207, 185, 128), ForeColor = Color.FromArgb(25, 36, 23), Font = new Font("Segoe UI", 10F, FontStyle.Bold) };
    install.FlatAppearance.BorderSize = 0;
    install.Click += InstallClick;
    var cancel = new Button { Text = "Cancelar", Location = new Point(32, 395), Size = new Size(120, 40), FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(30, 45, 33), ForeColor = ForeColor };
    cancel.FlatAppearance.BorderColor = Color.FromArgb(77, 93, 63);
    cancel.Click += delegate { Close(); };
    Controls.AddRange(new Control[] { eyebrow, title, text, requirements, desktop, launch, status, install, cancel });
    // Enter triggers the install and Escape triggers Cancel, which closes the window.
    AcceptButton = install; CancelButton = cancel;
  }

  private void InstallClick(object sender, EventArgs e) {
    // The controls are disabled so a second click cannot start another install while this one
    // runs. Refresh repaints immediately, because Install runs synchronously on the UI thread and
    // "Instalando…" would otherwise not appear until it returned.
    install.Enabled = false; desktop.Enabled = false; launch.Enabled = false;
    status.Text = "Instalando…"; Refresh();
    try {
      // Only the shortcut choice is passed to Install; the launch choice is handled here
      // afterwards.
      SetupProgram.Install(desktop.Checked);
      status.Text = "Instalación completada. Encontrarás BarberControl en el menú Inicio.";
      if (launch.Checked) {
        // With UseShellExecute false, the installed executable is started directly as a process.
        var info = new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(SetupProgram.InstallDir, "BarberControl.exe")) { UseShellExecute = false };
        // The install is already done, so a failed start gets its own message and not the install failure.
        try { using (System.Diagnostics.Process.Start(info)) { } }
        catch (Exception) { status.Text = "Instalación completada, pero no se pudo abrir BarberControl. Abrilo desde el menú Inicio."; }
      }
      install.Text = "Listo";
      // InstallClick is detached before the close handler is added, so any later click only closes
      // the window and never reinstalls.
      install.Click -= InstallClick; install.Click += delegate { Close(); }; install.Enabled = true;
    } catch (Exception) {
      // Any exception thrown by Install ends here, and re-enabling the controls lets the user
      // retry with the same or changed options.
      status.Text = "No se pudo instalar. Cerrá BarberControl e intentá nuevamente.";
      install.Enabled = true; desktop.Enabled = true; launch.Enabled = true;
    }
  }
}
