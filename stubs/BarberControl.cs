// Stand-in for BarberControl.exe, the app this setup installs (another program, not in this repo):
// it only records, in a file beside itself, that it was started, and exits.
internal static class BarberControl {
  private static void Main() {
    System.IO.File.AppendAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "started.txt"), System.DateTime.Now + "\r\n");
  }
}
