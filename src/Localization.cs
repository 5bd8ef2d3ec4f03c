/*
 * Picks English or Russian text for text meshes by the system language. Russian is used only when
 * that language is Russian; any other language gets English, or the mesh keeps its own text.
 */
using UnityEngine;

public class Localization
{
    static public bool IsRussian() { return Application.systemLanguage == SystemLanguage.Russian; }

    // The Russian text in Russian; otherwise the mesh keeps its own.
    static public void SetTextMesh(TextMesh mesh, string ru)
    {
        if (IsRussian()) mesh.text = ru;
    }

    static public void SetTextMesh(TextMesh mesh, string en, string ru)
    {
        mesh.text = IsRussian() ? ru : en;
    }

    static public void SetTextMesh(TextMesh mesh, Color color, string en, string ru)
    {
        SetTextMesh(mesh, en, ru);
        mesh.renderer.material.color = color;
    }
}
