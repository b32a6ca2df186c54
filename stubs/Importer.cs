// Stands in for the EIF host: the base of its importers, with the default message sinks.
namespace torneTec.EIF.Importer.Base {
  using torneTec.EIF.Container;
  using torneTec.EIF.Location;
  using torneTec.EIF.Messages.Definitions.Interfaces;

  public abstract class Importer {
    protected IFMessages IFMessagesDefault { get; } = new MessageWriter();
    protected IFMessagesProgress IFMessagesProgressDefault { get; } = new MessageWriter();

    public Importer(string name, object baseObject) {
    }

    public abstract void ImportLocation(Container handle, Location location, Container flags);
  }
}
