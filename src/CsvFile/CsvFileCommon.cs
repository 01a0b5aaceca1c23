/*
 * Holds the delimiter and quote characters for the CSV classes, stored in slots 0 and 1 of
 * SpecialChars alongside CR and LF.
 */
namespace CsvFile
{
  // Delimiter, Quote 속성을 넣는 추상 클래스
  public abstract class CsvFileCommon
  {
    const int DelimiterIndex = 0;
    const int QuoteIndex = 1;
    /// <summary>
    /// The properties write into this array, so derived classes that read SpecialChars see a
    /// changed delimiter or quote.
    /// </summary>
    protected char[] SpecialChars = { ',', '"', '\r', '\n' };

    public char Delimiter
    {
      get { return SpecialChars[DelimiterIndex]; }
      set { SpecialChars[DelimiterIndex] = value; }
    }

    public char Quote
    {
      get { return SpecialChars[QuoteIndex]; }
      set { SpecialChars[QuoteIndex] = value; }
    }
  }
}
