/*
 * Runs a whole session through one command string and matches the screen dumps. It checks that a
 * mistyped button name prints an error and the run goes on to the next command.
 */
using UnityEngine;
using Xunit;

[Collection("App")]
public class PlayerTests
{
    [Fact]
    public void CommandReaderPlaysHomeToAGameBoardAndBackPastAMistypedClick()
    {
        App.Load("Home");

        string output = App.Run("screen;click PlayButton;wait 1;screen;click BackButon;click BackButton;wait 1;screen");

        // (?s) lets . cross lines, and \r is stripped so the pattern holds with either line
        // ending.
        Assert.Matches(@"(?s)^== scene Home ==\n.*HomeCanvas/PlayButton .*\n== scene Game ==\n.*GameBoard/Player\(Clone\)  sprite=player"
            + @".*\nerror: no active button BackButon\n== scene Home ==\n.*HomeCanvas/SpinButton ", output.Replace("\r", ""));
    }
}
