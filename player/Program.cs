// The start: it plays Unity's part and no more. It builds the scene that the editor would load,
// then takes a player's commands on standard input and prints what the screen shows after each.
using System;
using System.Globalization;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var scene = new Scene();
scene.Print();
for (string line; (line = Console.ReadLine()) != null;)
{
    if (line.Trim() == "") continue;
    scene.Run(line.Trim());
    scene.Print();
}
