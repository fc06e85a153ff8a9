/*
 * Drives whole game sessions by swapping the console for scripted input and a captured output,
 * then checks the printed Polish messages, and unit-tests the computer's move choice directly.
 * Play joins the scripted answers into one input, runs the Game constructor until the session ends
 * and returns everything it printed. Each session script is the setup answers, then the moves,
 * then the play-again answers, in the order the game asks for them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ConsoleApplication2.Tests
{
    // The console is global, so every test that plays a session stays in this one class.
    public class GameTests
    {
        // Totals 3, 6, ..., 33: the eleventh move, by player index 10 % count, reaches 33.
        private static readonly string[] RoundBy3 = Enumerable.Range(1, 11).Select(i => (3 * i).ToString()).ToArray();

        // Running out of lines fails the test instead of leaving CheckNumbers.Check reading forever.
        private class Lines : StringReader
        {
            public Lines(string text) : base(text) { }
            public override string ReadLine() => base.ReadLine() ?? throw new EndOfStreamException("input ran out");
        }

        /// <summary>
        /// Each array is one stage of a session; they are flattened in order into newline-separated
        /// lines, so a stage can be reused, as RoundBy3 is.
        /// </summary>
        private static string Play(params string[][] parts)
        {
            var oldIn = Console.In;
            var oldOut = Console.Out;
            var output = new StringWriter();
            try
            {
                Console.SetIn(new Lines(string.Join("\n", parts.SelectMany(p => p)) + "\n"));
                Console.SetOut(output);
                new Game();
            }
            finally
            {
                // Restored even when the game throws, so a failed test does not leave later tests
                // writing into a dead StringWriter.
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        /// <summary>
        /// Escaping makes the text match literally, so characters such as the dot in the messages
        /// count only themselves.
        /// </summary>
        private static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        [Fact]
        public void TwoHumans_RefusedTotalsAskedAgain_OtherPlayerWins()
        {
            string output = Play(
                new[] { "5", "x", "2", "0", "Ala", "Ola" },
                // Ola's 1 (0 above) and 5 (4 above) are refused; 1, 2 and 3 above are accepted.
                new[] { "1", "1", "5", "3", "6", "9", "12", "15", "18", "21", "24", "27", "30", "33" },
                new[] { "N" });

            // Two matches, set against the refused answers 5 and x before 2 is accepted.
            Assert.Equal(2, Count(output, "Minimum 1 gracz, max. 4 graczy"));
            Assert.Contains("Niepoprawna liczba. Proszę spróbować jeszcze raz.", output);
            Assert.Contains("Liczba graczy - 2, Liczba graczy komputera - 0", output);
            Assert.Equal(2, Count(output, "Podaj liczbę która jest większa od 1, ale tylko w zakresie 1-3"));
            // Console output may use CRLF line ends, so carriage returns are stripped before
            // matching a message that spans two lines.
            Assert.Contains("Ola podaje liczbę 3\nTwoja tura, Ala", output.Replace("\r", ""));
            Assert.Contains("Ola podaje liczbę 33", output);
            // Ola reaching 33 makes the other player of a two-player game the winner.
            Assert.Contains("Grę wygrywa Ala", output);
        }

        [Fact]
        public void FourHumans_NoComputerPrompt_LoserNamed()
        {
            string output = Play(new[] { "4", "A", "B", "C", "D" }, RoundBy3, new[] { "N" });

            Assert.DoesNotContain("Proszę podać ilość graczy komputera", output);
            Assert.Contains("Liczba graczy - 4, Liczba graczy komputera - 0", output);
            // With four players the 33 is reached by C, and the loser is named instead of a
            // winner.
            Assert.Contains("Grę przegrywa C !", output);
            Assert.DoesNotContain("Grę wygrywa", output);
        }

        [Fact]
        public void ComputersOnly_CountKeptInRange_PlayToTheEnd()
        {
            // With 0 humans, 1 computer is too few and 5 too many.
            string output = Play(new[] { "0", "1", "5", "2", "N" });

            Assert.Equal(2, Count(output, "Minimalna ilość graczy komputera w tym wypadku to 2. Maksymalna to 4"));
            Assert.Contains("Liczba graczy - 0, Liczba graczy komputera - 2", output);
            // Every reported computer move is collected, so the loop can check turn order and that
            // each step is 1 to 3.
            var moves = Regex.Matches(output, @"(Computer\d) podaje liczbę (\d+)").Cast<Match>().ToList();
            int last = 0;
            for (int i = 0; i < moves.Count; i++)
            {
                Assert.Equal("Computer" + (i % 2 + 1), moves[i].Groups[1].Value);
                int total = int.Parse(moves[i].Groups[2].Value);
                Assert.InRange(total - last, 1, 3);
                last = total;
            }
            Assert.True(last >= 33);
            // The winner is the computer after the last mover: with 12 moves, Computer2 makes the
            // last one and Computer1 wins.
            Assert.Contains("Grę wygrywa Computer" + (moves.Count % 2 + 1), output);
        }

        [Fact]
        public void PlayAgain_SamePlayers_ThenChangedPlayers_ThenOtherAnswerEnds()
        {
            string output = Play(
                new[] { "2", "0", "Ala", "Ola" }, RoundBy3,
                new[] { "Y", "N" }, RoundBy3,
                new[] { "Y", "Y", "3", "0", "X", "Y", "Z" }, RoundBy3,
                new[] { "nie" });

            // The first two games keep Ala and Ola, and Ala makes the eleventh move both times.
            Assert.Equal(2, Count(output, "Grę wygrywa Ola"));
            Assert.Equal(2, Count(output, "Podaj imię gracza 1"));
            // After the change to X, Y and Z, the eleventh move falls to index 10 % 3 = 1, which
            // is Y.
            Assert.Contains("Grę przegrywa Y !", output);
            Assert.Equal(3, Count(output, "Czy chcesz zagrać jeszcze raz? Y/N"));
        }

        [Fact]
        public void Computer_Above15_MovesToMultipleOf4()
        {
            var computer = new ComputerPlayer(1);
            for (int total = 16; total < 33; total++)
            {
                int move = computer.giveNumber(total);
                if (total % 4 == 0)
                {
                    Assert.InRange(move - total, 1, 3);
                }
                else
                {
                    // From a total that is not a multiple of 4 the computer moves to the next one:
                    // 17 gives 17 + 4 - 1 = 20, and 22 gives 24.
                    Assert.Equal(total + 4 - total % 4, move);
                }
            }
        }
    }
}
