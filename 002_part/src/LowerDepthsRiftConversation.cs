/*
 * Each conversation object parses its XML into lines at Start. When the cursor enters it during
 * the matching act, after any awaited event has fired and before it has ended, it hands itself to
 * the dialog manager. The manager reads lines through GetLine, HasMoreLines and AdvanceLine;
 * stepping past the last line ends the conversation and may trigger end-act. Each line carries
 * rich text, speaker, mute flag, display duration and comma-separated events, looks and swigs,
 * which RunEvents fires only once per line.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Xml;


using System.Linq;

public class LowerDepthsRiftConversation : MonoBehaviour
{
  public string waitForEvent = string.Empty;

  public int act;

  public TextAsset conversationXML;

  public bool triggerActEndingWhenDone;

  private bool ended = false;

  private bool eventHappened = false;

  List<LowerDepthsRiftConversationLine> lines;

  int lineIndex = 0;

  void Start()
  {
    ParseConversation();

    EventManager.AddEventListener( waitForEvent, () =>
    {
      eventHappened = true;
    });
  }

  void OnCursorEnter()
  {

    if( act != LowerDepthsRiftDialogManager.main.currentAct )
      return;

    // An empty or null waitForEvent means no event is awaited.
    if( waitForEvent != string.Empty && waitForEvent != null && !eventHappened )
      return;

    if( ended )
      return;

    LowerDepthsRiftDialogManager.main.EnterConversationTrigger( this );
  }

  public void AdvanceLine()
  {
    // After the last line ended is set, so GetLine returns null from then on.
    lineIndex++;

    if( lineIndex >= lines.Count )
    {
      DoConversationEnding();
    }
  }

  public void DoConversationEnding()
  {
    ended = true;
    
    if( triggerActEndingWhenDone )
    {
      EventManager.TriggerEvent( "end-act" );
    }
  }

  public bool HasMoreLines()
  {
    // True while the current line isn't the last; with three lines, indices 0 and 1 give true and
    // 2 gives false.
    if( lineIndex < lines.Count - 1 )
      return true;    

    return false;
  }

  public LowerDepthsRiftConversationLine GetLine()
  {
    if( ended )
      return null;

    return lines[ lineIndex ];
  }

  void ParseConversation()
  {
    XmlDocument xmlDoc = new XmlDocument();
    xmlDoc.XmlResolver = null;

    xmlDoc.LoadXml( conversationXML.text ); // load the file.

    lines = new List<LowerDepthsRiftConversationLine>();

    // Only direct children of the root element named line become lines, in document order.
    foreach( XmlNode node in xmlDoc.DocumentElement.SelectNodes( "line" ) )
    {
      string txt = string.Empty;

      string[] splitLines = node.InnerText.Split( new char[] { '\n' } );
      foreach( string line in splitLines )
      {
        string l = line.Trim();
        // Lines over 22 characters, not counting markup brackets, are only logged, never cut.
        if( l.Replace( "{", string.Empty ).Replace( "}", string.Empty ).Replace( "[", string.Empty ).Replace( "]", string.Empty ).Length > 22 )
          Debug.Log( ">22: " + l );

        txt += l + "\n";
      }

      // Braces become italic and square brackets bold rich-text tags; the Trim below drops the
      // trailing newline.
      txt = txt.Replace( "{", "<i>" ).Replace( "}", "</i>" );
      txt = txt.Replace( "[", "<b>" ).Replace( "]", "</b>" );

      LowerDepthsRiftConversationLine dialogLine = new LowerDepthsRiftConversationLine( txt.Trim() );

      if( node.Attributes[ "event" ] != null )
      dialogLine.doEvent = node.Attributes["event"].Value;

      if( node.Attributes["looks"] != null )
        dialogLine.ParseLooks( node.Attributes["looks"].Value );

      if( node.Attributes["swigs"] != null )
        dialogLine.ParseSwigs( node.Attributes["swigs"].Value );

      if( node.Attributes["speaker"] != null )
        dialogLine.speaker = node.Attributes["speaker"].Value;

      // Any mute attribute, whatever its value, sets mute.
      if( node.Attributes["mute"] != null )
        dialogLine.mute = true;

      lines.Add( dialogLine );
    }

  }
}

public class LowerDepthsRiftConversationLine
{
  public string text;

  public List<List<string>> looks;

  public List<string> swigs;

  public string doEvent;

  public string speaker;

  public float duration;

  public bool mute;

  private bool eventsHaveRun = false;

  public LowerDepthsRiftConversationLine( string text )
  {
    this.text = text;
    looks = new List<List<string>>();
    swigs = new List<string>();
    // Duration is one baseTextDisplayDuration per text line, less one if a bold run ends in a
    // colon: "[X:]\nHi" is two lines counted as one. The dialog manager's main must exist when
    // lines are parsed.
    int l = text.Split( new char[] { '\n' } ).Length;
    if( text.IndexOf( ":</b>" ) != -1 )
      l--;
    duration = (float)( l ) * LowerDepthsRiftDialogManager.main.baseTextDisplayDuration;
  }

  public void ParseLooks( string raw )
  {
    string[] lookPairs = raw.Split( new char[] { ',' } );

    foreach( string pair in lookPairs )
    {
      // "a:b,c:d" becomes [[a, b], [c, d]], later passed to Look as name and target.
      looks.Add( new List<string>( pair.Split( new char[] { ':' } ) ) );
    }
  }

  public void ParseSwigs( string raw )
  {
    swigs.AddRange( raw.Split( new char[] { ',' } ) );
  }

  public void RunEvents()
  {
    if( eventsHaveRun )
      return;

    eventsHaveRun = true;

    // Comma-separated events fire in order first, then looks, then swigs.
    if( doEvent != null )
    {
      string[] happenings = doEvent.Split( new char[] { ',' } );

      foreach( string happening in happenings )
        EventManager.TriggerEvent( happening );
    }
    
    foreach( List<string> look in looks )
    {
      LowerDepthsRiftAttn.main.Look( look[ 0 ], look[ 1 ] );
    }
    
    foreach( string swig in swigs )
    {
      LowerDepthsRiftSwig.Swig( swig );
    }
  }
}
