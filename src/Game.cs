/*
 * Runs a console counting game in which players take turns raising a shared total by 1 to 3, and
 * whoever brings it to 33 or more ends the round. The Game constructor drives everything. It asks
 * for the player counts and builds the human and computer players. It then repeats rounds by
 * calling startGame and gameAlgorithm until endGame clears isRunning. Turn order is the order of
 * the players list, and currentPlayer and currentResult hold the shared round state. Human moves
 * are read through CheckNumbers and range-checked by checkNumber, while ComputerPlayer picks its
 * own move.
 */
using System;
using System.Collections.Generic;

namespace ConsoleApplication2
{
    public class Game
    {
        private const int ENDRESULT = 33;
        private const int MAXPLAYERS = 4;
        private Player currentPlayer;
        public bool isRunning = false;
        /// <summary>
        /// Humans are added before computers, so turn order puts humans first, and startGame lets
        /// players[0] open every round.
        /// </summary>
        private List<Player> players = new List<Player>();
        private int currentResult = 0;

        public Game()
        {
            Console.WriteLine("Witaj w grze w 33.");
            initializePlayers();
            char input;
            do
            {
                startGame();
                while (isRunning)
                {
                    gameAlgorithm();
                }
                Console.WriteLine("\nCzy chcesz zagrać jeszcze raz? Y/N");
                // Any answer that is not one character leaves input as '\0', which ends the session.
                char.TryParse(Console.ReadLine(), out input);
                // The comparison is case-sensitive, so only an uppercase Y plays again; keeping
                // the players reuses the list unchanged.
                if (input == 'Y')
                {
                    Console.WriteLine("\nCzy zmienić graczy? Y/N");
                    char.TryParse(Console.ReadLine(), out char input2);
                    if (input2 == 'Y')
                    {
                        // Clearing is needed first because createPlayers only appends to the list.
                        players.Clear();
                        initializePlayers();
                    }

            
                }
            }
            while (input == 'Y');
        }

        public void gameAlgorithm()
        {
            int currentNumber;
            // Computer moves skip checkNumber and are computed from currentResult; a human is
            // asked again until checkNumber accepts the entry.
            if (currentPlayer is ComputerPlayer )
            {
                 currentNumber = currentPlayer.giveNumber(currentResult);
            }
            else
            {
                bool check = false;
                do
                {
                    currentNumber = currentPlayer.giveNumber();
                    check = checkNumber(currentNumber,currentResult);
                }
                while (!check);
            }
            // Players announce the new total rather than a step, so the accepted number replaces
            // currentResult; at 10, entering 12 is a step of 2.
            currentResult = currentNumber;
           
            Console.WriteLine("{0} podaje liczbę {1}", currentPlayer.Name, currentNumber);

            if (currentResult < ENDRESULT)
            {
                setNextPlayer();
                // An exact type match, so the turn prompt appears for human players and never for
                // a ComputerPlayer.
                if (typeof(Player) == currentPlayer.GetType())
                {
                    Console.WriteLine("Twoja tura, {0}", currentPlayer.Name);
                }
            }
            else
            {
                // currentPlayer is not advanced on this path, so endGame still sees the player who
                // reached ENDRESULT.
                endGame();
            }

        }

        public void setNextPlayer()
        {
            int index = players.IndexOf(currentPlayer);
         
            // Wraps around: with three players, the turn after index 2 goes back to index 0.
            if (index == players.Count - 1){
                currentPlayer = players[0];
            }
            else
            {
                currentPlayer = players[index+1];
            }

        }

        /// <summary>
        /// Same wrap-around as setNextPlayer but leaves currentPlayer unchanged; endGame uses it to
        /// name the other player in a two-player game.
        /// </summary>
        public Player returnNextPlayer()
        {
            int index = players.IndexOf(currentPlayer);

            Player nextPlayer;

            if (index == players.Count - 1)
            {
                nextPlayer = players[0];
            }
            else
            {
                nextPlayer = players[index + 1];
            }

            return nextPlayer;

        }

        public void initializePlayers()
        {

            var playerNumber = setNumberOfPlayers();

            createPlayers(playerNumber["hPlayers"], playerNumber["cPlayers"]);

        }

        public Dictionary<string, int> setNumberOfPlayers()
        {
            Console.WriteLine("Gra obsługuje max. {0} graczy. \n Proszę podać ilość graczy użytkowników:", MAXPLAYERS);
         
                var hPlayers = -1;
                int cPlayers = 0;
                // Accepts 0 to MAXPLAYERS humans; the starting value of -1 forces at least one
                // prompt.
                while (hPlayers < 0 || hPlayers > MAXPLAYERS)
                { 

                    Console.WriteLine("Minimum 1 gracz, max. {0} graczy ", MAXPLAYERS);
                    hPlayers = CheckNumbers.Check(Console.ReadLine());
                }

                // With MAXPLAYERS humans no computer is asked for and cPlayers stays 0.
                if (hPlayers < MAXPLAYERS)
                {
                    Console.WriteLine("Proszę podać ilość graczy komputera. Minimalna ilość wszystkich graczy to 2. Maksymalna to {0}", MAXPLAYERS);
                    
                    do
                    {
                        // The hint shows while the total is under two; one human gives a minimum
                        // of 1 and a maximum of 3 computers.
                        if(cPlayers + hPlayers < 2)
                        {
                            Console.WriteLine("Minimalna ilość graczy komputera w tym wypadku to {0}. Maksymalna to {1}", 2 - hPlayers,MAXPLAYERS-hPlayers);
                        }
                        cPlayers = CheckNumbers.Check(Console.ReadLine());
                    }
                    while (cPlayers > MAXPLAYERS - hPlayers || cPlayers + hPlayers < 2);


                }


            

            Console.WriteLine("Liczba graczy - {0}, Liczba graczy komputera - {1}", hPlayers, cPlayers);


            // initializePlayers reads the counts back by these exact keys.
            Dictionary<string, int> playerDictionary = new Dictionary<string, int>();
            playerDictionary["hPlayers"] = hPlayers;
            playerDictionary["cPlayers"] = cPlayers;

            return playerDictionary;
        }

        public void createPlayers(int hPlayers,int cPlayers)
        {
            string playerName;

            for (int i = 0; i < hPlayers; i++){

                Console.WriteLine("Podaj imię gracza {0}", i + 1);
                 playerName = Console.ReadLine();
                players.Add(new Player(playerName));
               
            }

            for(int i=0;i<cPlayers;i++)
            {
                // Computer names count from 1, giving Computer1, Computer2 and so on.
                players.Add(new ComputerPlayer(i + 1));
            }


            Console.WriteLine("Gracze zostali przypisani. Gra zostaje uruchomiona.");
        }

        public void getPlayersList()
        {
            for(int i = 0; i < players.Count; i++)
            {
                Console.Write(players[i].Name) ;

            }
        }

        public void startGame()
        {
            // Resets the round state so a replay restarts from 0 with the first player in the
            // list.
            currentResult = 0;
            isRunning = true;
            currentPlayer = players[0];
            Console.WriteLine("Celem gry jest podawanie liczby zwiększonej o 1 do 3, aż do 33. \nTen kto będzie musiał podać 33 lub więcej przegrywa.");
            Console.WriteLine("Gracz {0} zaczyna. Podaj liczbę od 1 do 3. ", currentPlayer.Name);
       

        }

        public void endGame()
        {
            // The current player reached ENDRESULT; with more than two players that player is
            // named loser, with two the other player is named winner.
            if(players.Count > 2)
            {
                Console.Write("Grę przegrywa {0} !",currentPlayer.Name);
            }
            else
            {
                Console.WriteLine("Grę wygrywa {0}", returnNextPlayer().Name);
            }

            // Clearing isRunning ends the while loop in the constructor.
            isRunning = false;

        }

        public bool checkNumber(int Number, int currentResult)
        {
            // Accepts only currentResult+1 to currentResult+3; at 10 the values 11, 12 and 13
            // pass, while 10 and 14 fail.
            if (Number <= currentResult + 3 && Number > currentResult)
            {
                return true;
            }
            else {
                Console.WriteLine("Podaj liczbę która jest większa od {0}, ale tylko w zakresie 1-3",this.currentResult);
                return false;
            }
         }


    }

    public class Player
    {
 
        public String Name;
        protected bool isComputer;

  

        public Player(String Name)
        {
            this.Name = Name;
        }

        public Player()
        {

        }

        public int giveNumber()
        {
            // CheckNumbers.Check keeps reading lines until one parses as an int; the range is
            // checked afterwards by checkNumber.
            string input = Console.ReadLine();

            return CheckNumbers.Check(input);

        }

        /// <summary>
        /// The base version returns 0; gameAlgorithm calls this overload only when currentPlayer is
        /// a ComputerPlayer.
        /// </summary>
        public virtual int giveNumber(int currentResult)
        {
            return 0;

     
            
        }


    }

    public class ComputerPlayer : Player
    {
        private int id;


        public override int giveNumber(int currentResult)
        {
            Random randomNumber = new Random();

           

                // Next(1,4) excludes 4, so the default step is 1 to 3.
                int correctNumber = currentResult + randomNumber.Next(1,4);

            // Above 15 the step becomes the one that lands on a multiple of 4: from 18, i=2 gives
            // 20. If the total already is a multiple of 4, no step fits and the random step stays.
            if (currentResult > 15)
            {
                    for (int i = 1; i < 4; i++)
                  {
                        if ((currentResult + i) % 4 == 0)
                    {
                            correctNumber = currentResult + i;
                    }
                  }
            }


            return correctNumber;

        }

        public ComputerPlayer(int id)
        {
            this.isComputer = true;
            this.Name = "Computer" + id;
        }
    }

    public class CheckNumbers
    {
        public static int Check(string input)
        {   

            int result;

            // The given input is tried first; each failed parse prints a message and reads another
            // line.
            while(!int.TryParse(input,out result))
            {
                Console.WriteLine("Niepoprawna liczba. Proszę spróbować jeszcze raz.");
                input = Console.ReadLine();
            }
                return result;
        }
    }

}
