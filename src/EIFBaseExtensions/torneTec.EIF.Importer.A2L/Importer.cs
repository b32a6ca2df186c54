/*
 * Imports symbols from an A2L text file by reading it whole, blanking out C-style comments and
 * ANNOTATION blocks with regular expressions, then scanning MEASUREMENT and CHARACTERISTIC blocks
 * for a name and a hex address. Each distinct address yields one generated symbol, kept in a
 * dictionary keyed by the address text. All collected symbols are added as children of the
 * handle's object in one call at the end. Any exception becomes one error message, and the
 * progress handle is released either way.
 */
namespace torneTec.EIF.Importer.A2L {
  using TorneTec.Hbc.Data;
  using torneTec.EIF.Container;
  using torneTec.EIF.Dataobject.Definitions.Symbol;
  using torneTec.EIF.Location;
  using torneTec.EIF.Messages.Definitions;
  using torneTec.EIF.Messages.Definitions.Interfaces;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.IO;
  using System.Text.RegularExpressions;

  public class Importer : torneTec.EIF.Importer.Base.Importer {
    public const string WhitespaceChars = @" \t\r\n";
    /// <summary>
    /// Atomic groups consume runs of non-star characters without backtracking; a star is taken only
    /// when no slash follows it.
    /// </summary>
    public const string CStyleComment = @"/\*(?>(?:(?>[^*]+)|\*(?!/))*)\*/";
    /// <summary>
    /// At least one whitespace character is required, so a keyword must be followed by whitespace
    /// before any comments.
    /// </summary>
    public const string Delimiter = @"[" + WhitespaceChars + @"]+(?:/\*.*?\*/)*[" + WhitespaceChars + "]*";
    public const string Begin = @"/begin" + Delimiter;
    public const string End = @"/end" + Delimiter;
    public const string HexValue = @"(0[xX][0-9a-fA-F]*)" + Delimiter;
    /// <summary>
    /// Backslash escapes are allowed inside the quotes, so "a\"b" matches as one token.
    /// </summary>
    public const string QuotedString = "\"[^\"\\\\]*(?:\\\\.[^\"\\\\]*)*\"";
    public const string QuotedStringValue = @"(" + QuotedString + ")" + Delimiter;
    public const string Value = @"(" + QuotedString + @"|[^" + WhitespaceChars + ";]+)" + Delimiter;
    /// <summary>
    /// Group 1 is the name and group 2 the ECU_ADDRESS hex value; the lookahead stops the search at
    /// this block's own end, so an address from a later block is never taken.
    /// </summary>
    private const string MeasurementRegex = Begin + @"MEASUREMENT" + Delimiter + Value + @"(?:(?!" + End + @"MEASUREMENT).)*?ECU_ADDRESS" + Delimiter + HexValue + @".*?" + End + @"MEASUREMENT";

    /// <summary>
    /// The address must be the fourth token after the keyword (group 4), unlike MEASUREMENT, where
    /// ECU_ADDRESS may appear anywhere in the block.
    /// </summary>
    private const string CharacteristicRegex = Begin + @"CHARACTERISTIC" + Delimiter + Value + QuotedStringValue + Value + HexValue + @".*?" + End + @"CHARACTERISTIC";

    private const string AnnotationRegexString = Begin + @"ANNOTATION" + Delimiter + @"(?:.*?" + Delimiter + @")??" + End + @"ANNOTATION";

    private IFMessagesProgress iMessageProgress;
    private IFMessages iMessage;

    private Stopwatch StopwatchProgress = new Stopwatch();
    private Stopwatch StopwatchAddToPalladion = new Stopwatch();
    private Stopwatch StopwatchTimeToRead = new Stopwatch();
    private Stopwatch StopwatchPreprocess = new Stopwatch();

    public Importer(object baseObject) : base("torneTec.EIF.Importer.A2L", baseObject) {
    }

    public override void ImportLocation(Container handle, Location location, Container flags) {
      // Singleline lets the dot cross line breaks; IgnoreCase also covers the keywords and the hex
      // prefix.
      Regex reMeasurement = new Regex(MeasurementRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
      Regex reCharacteristic = new Regex(CharacteristicRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
      Regex reAnnotation = new Regex(AnnotationRegexString, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
      Regex reComment = new Regex(CStyleComment, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

      iMessageProgress = handle.Get<IFMessagesProgress>() ?? IFMessagesProgressDefault;
      iMessage = handle.Get<IFMessages>() ?? IFMessagesDefault;

      Access access = handle.Get<Access>();
      IObjectBase objectInstance = handle.Get<IObjectBase>();
      IGenerator<IObjectBase> generator = access.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Datahandler_Symbol");
      IRelationAccessor SymbolChildsAccessor = access.DataAspect.GetRelationAccessor("torneTec_EIF_Datahandler_Symbol", handle);
      Flags MEASFlags = Flags.STORE;
      Flags CHARFlags = Flags.STORE;

      // The finally block releases whatever value this holds, including zero if the failure came
      // before a handle was obtained.
      int ProgressHandle = 0;
      try {
        StopwatchProgress.Start();
        string inhalt;
        using (StreamReader sr = location.OpenStream(FileMode.Open)) {
          if (sr == null) {
            iMessage.AddMessage(MessageType.Error, "torneTec.EIF.Importer.A2L", "torneTec.EIF.Importer.A2L.ImportError", "Not able to import '{0}'", location.GetLocation());
            return;
          }
          StopwatchTimeToRead.Start();
          inhalt = sr.ReadToEnd();
          StopwatchTimeToRead.Stop();
          sr.Close();
        }
        // The length before stripping is the progress total, so removed characters count as
        // progress already made.
        int stringlength = inhalt.Length;
        ProgressHandle = iMessageProgress.GetProgressHandle("Importer.A2L", stringlength);
        iMessageProgress.AddMessage(ProgressHandle, 0, "A2L.Import.Prepare", "Preparing A2L Import ...");
        inhalt = reComment.Replace(inhalt, " ");
        // For example, 1000 characters with 200 removed as comments reports 200.
        int entfernt = stringlength - inhalt.Length;
        iMessageProgress.AddMessage(ProgressHandle, entfernt, "A2L.Import.Prepare", "Preparing A2L Import ...");
        inhalt = reAnnotation.Replace(inhalt, " ");
        entfernt = stringlength - inhalt.Length;
        iMessageProgress.AddMessage(ProgressHandle, entfernt, "A2L.Import.Prepare", "Preparing A2L Import ...");
        Dictionary<string, IObjectBase> symbols = new Dictionary<string, IObjectBase>();
        IObjectBase obj = null;

        int ProgressNext = 0;
        foreach (Match m in reMeasurement.Matches(inhalt)) {
          string mname = m.Groups[1].Value;
          string maddr = m.Groups[2].Value;
          // When an address repeats, only the first block's name is kept, even if a later name
          // differs. Addresses are compared as text, so 0x10 and 0X10 count as different. If
          // Generate returns null, the address is not recorded, and a later block may try it
          // again.
          if (!symbols.ContainsKey(maddr)) {
            obj = generator.Generate(mname, maddr, "0x0", MEASFlags);
            if (obj != null) {
              symbols.Add(maddr, obj);
            }
          }
          // The counter is shared by both loops and fires about every 102 matches.
          if (ProgressNext++ > 100) {
            // The measurement pass fills half of the remaining range, so halving the match index
            // maps it there.
            iMessageProgress.AddMessage(ProgressHandle, entfernt + m.Index / 2, "A2L.Import.ParseMeasurement", "Importing A2L Measurements ...");
            ProgressNext = 0;
          }
        }
        // Continuing the example, 200 + 800 / 2 = 600 is where the characteristic pass starts.
        entfernt = entfernt + (inhalt.Length / 2);
        foreach (Match m in reCharacteristic.Matches(inhalt)) {
          string mname = m.Groups[1].Value;
          string maddr = m.Groups[4].Value;
          // A characteristic at an address already taken by a measurement is skipped.
          if (!symbols.ContainsKey(maddr)) {
            obj = generator.Generate(mname, maddr, "0x0", CHARFlags);
            if (obj != null) {
              symbols.Add(maddr, obj);
            }
          }
          if (ProgressNext++ > 100) {
            iMessageProgress.AddMessage(ProgressHandle, entfernt + m.Index / 2, "A2L.Import.ParseCharacteristics", "Importing A2L Characteristics ...");
            ProgressNext = 0;
          }
        }
        entfernt = stringlength;
        iMessageProgress.AddMessage(ProgressHandle, entfernt, "A2L.Import.Complete", "Completed");
        StopwatchAddToPalladion.Start();
        // Symbols are added only after both passes, so an exception during parsing adds none.
        SymbolChildsAccessor.Add(symbols.Values, objectInstance);
        StopwatchProgress.Stop();
        StopwatchAddToPalladion.Stop();
      } catch (Exception) {
        iMessage.AddMessage(MessageType.Error, "torneTec.EIF.Importer.A2L", "torneTec.EIF.Importer.A2L.ImportError", "Not able to import '{0}'", location.GetLocation());
      } finally {
        iMessageProgress.ReleaseProgressHandle(ProgressHandle);
      }
    }
  }
}
