// Stands in for the EIF host: a location that is a file path.
namespace torneTec.EIF.Location {
  using System.IO;

  public class Location {
    private string path;

    public Location(string path) {
      this.path = path;
    }

    public StreamReader OpenStream(FileMode mode) {
      return File.Exists(path) ? new StreamReader(new FileStream(path, mode)) : null;
    }

    public string GetLocation() {
      return path;
    }
  }
}
