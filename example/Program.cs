// Starts the tour: reads the viewer's actions from standard input, one a line, and prints what the
// viewer has after each, until the input ends or the tour quits.
var tour = new Tour();
System.Console.WriteLine(tour.Status());
for (string line; !UnityEngine.Engine.quitRequested && (line = System.Console.ReadLine()) != null;)
    System.Console.WriteLine(tour.Do(line));
