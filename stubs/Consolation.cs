// Stands in for Consolation's TestConsole, an in-game window showing the log. There is no screen to draw it
// on and Debug already writes every log line to standard error, so the component only has to exist.
using UnityEngine;

namespace Consolation
{
    public class TestConsole : MonoBehaviour
    {
    }
}
