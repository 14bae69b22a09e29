/*
 * Declares a static instance reference plus fields for a background object, an audio source array
 * and a play index, and no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Uninterrupted : MonoBehaviour
{
    public static Uninterrupted instance;
    GameObject background;
    AudioSource[] backgroundMusic;
    int onPlayIdx = 0;
}
