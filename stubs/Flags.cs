// Stands in for the EIF host: the flags of a symbol.
namespace torneTec.EIF.Dataobject.Definitions.Symbol {
  public enum Flags {
    STORE
  }
}
