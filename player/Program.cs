// The console player: starts the game's scene, then presses the buttons typed on standard input,
// one command a line, and prints the screen after each, until `quit` or the input's end.
using System;

class Program
{
    static void Main()
    {
        Scene scene = new Scene();
        scene.start();
        Console.Write(scene.screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string command = line.Trim().ToLowerInvariant();
            // Typed commands show on the terminal; piped ones are echoed so the transcript reads alike.
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + command);
            if (command == "quit")
                break;
            if (command.Length == 0)
                continue;
            if (scene.press(command))
                Console.Write(scene.screen());
            else
                Console.WriteLine("unknown command: " + command + "\nbuttons here: " + scene.commands() + " quit");
        }
    }
}
