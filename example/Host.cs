// Console host: starts the menu scene in the stand-in engine and plays the user's part, one
// command a line from standard input; after each, one second of game time passes.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.ScrollSnaps;

public static class Host
{
    public static void Main()
    {
        Engine.Print = Console.WriteLine;
        Engine.Boot();
        Engine.Wait(1);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument = string.Join(" ", words.Skip(1));
        switch (words.FirstOrDefault())
        {
            case "tap" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
                Engine.Tap(new Vector2(x, y));
                break;
            case "tap":
                GameObject target = GameObject.Find(argument);
                if (target == null)
                    Console.WriteLine("nothing named " + argument);
                else
                    Engine.Tap(target.transform.position + Engine.ScreenCentre);
                break;
            case "back":
                Engine.Press(KeyCode.Escape);
                break;
            case "swipe":
                DirectionalScrollSnap snap = Engine.All<DirectionalScrollSnap>().FirstOrDefault();
                int page = snap == null ? 0 : (int)Math.Round(-snap.content.localPosition.x / DirectionalScrollSnap.PageSpacing);
                snap?.JumpToSnapIndex(argument == "left" ? page + 1 : page - 1);
                break;
            case "home":
                Engine.Pause(true);
                Engine.Pause(false);
                break;
            case "wait":
                Engine.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            case "quit":
                Engine.quit = true;
                return;
        }
        Engine.Wait(1);
    }

    /// <summary>
    /// Each object whose centre is on the screen and that shows a text, a sprite or a colour.
    /// </summary>
    static void Show()
    {
        foreach (GameObject go in Engine.Objects())
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            if (!Engine.OnScreen(go.transform.position))
                continue;
            if (text != null && text.text != "")
                Console.WriteLine($"{go.name}: \"{text.text.Replace("\n", " / ")}\"");
            else if (image != null && image.color.a > 0)
                Console.WriteLine(FormattableString.Invariant($"{go.name}: sprite {image.sprite?.name}, fill {image.fillAmount:0.##}, alpha {image.color.a:0.##}"));
            else if (renderer != null)
                Console.WriteLine($"{go.name}: sprite {renderer.sprite?.name}");
        }
    }
}
