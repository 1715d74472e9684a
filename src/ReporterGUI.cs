/*
 * Forwards each OnGUI call to OnGUIDraw on the Reporter component of the same GameObject.
 */
using UnityEngine;

/// <summary>
/// Logs gui.
/// </summary>
public class ReporterGUI : MonoBehaviour {

    private Reporter reporter;

    void Awake() {
        reporter = gameObject.GetComponent<Reporter>();
    }

    void OnGUI() {
        reporter.OnGUIDraw();
    }
}
