/*
 * Writes the stored air strike count into its object's text mesh at start and on SetNumber.
 */
using UnityEngine;

// The air strike button's count.
public class AeroBombNumber : MonoBehaviour
{
    void Start() { SetNumber(); }

    public void SetNumber()
    {
        ((TextMesh)GetComponent(typeof(TextMesh))).text = PlayerProgressDemolition.GetAerobombCount().ToString();
    }
}
