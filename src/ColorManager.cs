/*
 * Recolours the scene from a list of three-colour palettes. SetColorPalette puts one palette's
 * colours on the background sprite, three materials and two HUD texts, then records it as
 * currentPalette so other scripts can match their effects to it. GameManager reaches
 * RandomColorPalette through the static Instance, which Awake sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
[Serializable]
public class ColorPalette 
{
    public Color color1;
    public Color color2;
    public Color color3;
    
}
public class ColorManager : MonoBehaviour
{
    public static ColorManager Instance;
    public List<ColorPalette> palettes;
    public Material targetHighLight;
    public SpriteRenderer background;
    public Material HandleMat;
    public Material MeshMat;
    public TextMeshProUGUI TimerText;
    public TextMeshProUGUI ScoreText;
    public ColorPalette currentPalette;
    private void Awake() 
    {
        Instance = this;
    }
    private void Start()
    {
        
    }
    private void Update()
    {
        
    }
    public void RandomColorPalette() 
    {
        // Random.Range with ints excludes its upper bound, so every index from 0 to Count - 1 can
        // be picked; an empty list leaves no index to pick.
        SetColorPalette(palettes[UnityEngine.Random.Range(0, palettes.Count)]);
    }
    public void SetColorPalette(ColorPalette palette) 
    {
        background.color = palette.color2;
        MeshMat.SetColor("_Color", palette.color1);
        targetHighLight.SetColor("_Color", palette.color3);
        HandleMat.SetColor("_Color", palette.color3);
        TimerText.color = palette.color3;
        ScoreText.color = palette.color1;
        currentPalette = palette;
        

    }
}
