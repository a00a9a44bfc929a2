/*
 * Draws a two-line frame-rate readout at the top-left or bottom-left corner, and DontDestroyOnLoad
 * keeps it alive across scene loads. Update keeps a smoothed frame time and a refresh timer. Every
 * refreshRate seconds OnGUI takes a sample: the current line shows it, and the running totals feed
 * the average line.
 */
using UnityEngine;


public class FPSCounter : MonoBehaviour
{
  public Color textColor;
  public float refreshRate;
  public FPSCounterAnchor anchor;

  private float timer;
  private float deltaTime;
  private string averageText = "";
  private float averageFPS;
  private float averageMs;
  private int refreshed;
  private string fpsText = "";

  private float fps;

  void Start()
  {
    DontDestroyOnLoad(gameObject);
  }

  void Update()
  {
    // Exponential moving average with factor 0.1: each frame moves the smoothed value 10% of the
    // way toward the latest frame time.
    deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    timer += Time.deltaTime * 1f;

    // This is the unsmoothed rate of the last frame, so the ms and fps figures on one line can
    // differ.
    fps = 1 / Time.deltaTime;
  }

  void OnGUI()
  {
    int width = Screen.width, height = Screen.height;
    GUIStyle style = new GUIStyle();

    // Row height and font size are 2% of the screen height, using integer division; for example,
    // 1080 gives 21 pixels.
    var fixedHeight = height * 2 / 100;
    Rect rect = new Rect();
    Rect rect2 = new Rect();

    if (anchor == FPSCounterAnchor.TopLeft)
    {
      rect = new Rect(5, 0, width, fixedHeight);
      rect2 = new Rect(5, fixedHeight, width, fixedHeight);
    }

    else if (anchor == FPSCounterAnchor.BottomLeft)
    {
      rect = new Rect(5, height - (fixedHeight * 2 + 5), width, fixedHeight);
      rect2 = new Rect(5, height - (fixedHeight * 1 + 5), width, fixedHeight);
    }

    style.alignment = TextAnchor.UpperLeft;
    style.fontSize = height * 2 / 100;
    style.normal.textColor = textColor;

    float ms = deltaTime * 1000.0f;


    if (timer >= refreshRate)
    {
      fpsText = string.Format("Current: {0:0.0} ms ({1:0.} fps)", ms, fps);
      refreshed++;
      // The averages are means of the sampled values only, not of every frame.
      averageMs += ms;
      averageFPS += fps;

      timer = 0;
    }

    // Before the first sample the average line stays empty.
    if (refreshed > 0)
      averageText = string.Format("Average: {0:0.0} ms ({1:0.} fps)", (averageMs / refreshed), (averageFPS / refreshed));
    GUI.Label(rect, fpsText, style);
    GUI.Label(rect2, averageText, style);
  }
}
