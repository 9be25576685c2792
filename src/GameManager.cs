/*
 * Runs the round loop. Each frame a countdown drains, and when it runs out a new round starts;
 * once the score reaches 10, each timeout also adds damage, and enough damage ends the game.
 * NextRound starts every round: it moves this object to a random spot, picks a new palette, and
 * repositions and resets the target triangle. NextRound also restarts the game after a game over.
 * Damage also sets the post-processing volume's chromatic aberration.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
public class GameManager : MonoBehaviour
{public static GameManager Instance;

    public TextMeshProUGUI timerText;
    public TextMeshProUGUI scoreText;
    public GameObject scoreEffect;
    public GameObject[] SFXglassEffect;
    public Volume volume;
    ChromaticAberration aberration;
    
    public float Damage;
    bool isGameOver;
    public GameObject gameoverScreen;
    public TextMeshProUGUI FinalScoreText;
    public TextMeshProUGUI HighScoreText;
    public float timer;
    public int score;
    public GameObject SFXplayer;
    private void Awake() 
    {
        Instance = this;
    }
    void Start()
    {
        timer = 10;
        volume.profile.TryGet(out aberration);
        NextRound(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (isGameOver)
            return;
        
        // Subtracts the real frame time plus an extra that grows with the score; at score 100 the
        // extra is 0.007 per frame.
        timer -= Time.deltaTime + (score * 0.00007f);
        timerText.text = ((int)timer).ToString();
        scoreText.text = score.ToString();
        if (timer < 0)
        {
            Instantiate(SFXglassEffect[Random.Range(0, SFXglassEffect.Length)]);
            // Below score 10 a timeout only starts a new round. From 10 on, each timeout adds 0.4
            // damage, so without decay the third timeout in a row (0.4, 0.8, 1.2) ends the game.
            if (score >= 10)
            {
                Damage += 0.4f;
                if (Damage > 1)
                {
                    
                    // NextRound runs while isGameOver is still false, so it only refreshes the
                    // board; once GameOver sets the flag, the next NextRound call restarts the
                    // game instead.
                    NextRound(false);
                        GameOver();
                        return;
                }
            }
            NextRound(false);
        }
        if (Damage > 0)
            Damage -= Time.deltaTime * 0.05f;

        // Damage decays by 0.05 per second and is held between 0 and 1, which is the value given
        // to the aberration intensity.
        Damage = Mathf.Clamp(Damage, 0, 1);
        aberration.intensity.value = Damage;
    }
    void GameOver() 
    {
        isGameOver = true;
        scoreText.gameObject.SetActive(false);
        timerText.gameObject.SetActive(false);
        FinalScoreText.text = score.ToString();
        gameoverScreen.SetActive(true);
        if (score > PlayerPrefs.GetInt("highScore", 0)) 
        {
            PlayerPrefs.SetInt("highScore", score);
        }
        HighScoreText.text = "top: "+ PlayerPrefs.GetInt("highScore", 0).ToString();
    }
    public void NextRound(bool success=true) 
    {
        if (isGameOver) 
        {
            isGameOver = false;
            scoreText.gameObject.SetActive(true);
            score = 0;
            Damage = 0;
            timerText.gameObject.SetActive(true);
            gameoverScreen.SetActive(false);
        }
        else if (success) 
        {
            // Finishing a round with more than 5 seconds left gives 10 points; otherwise it gives
            // 5.
            score += timer>5? 10:5;
            var main = Instantiate(scoreEffect, scoreText.transform.position, Quaternion.identity).GetComponent<ParticleSystem>().main;
            main.startColor = scoreText.color;
            Instantiate(SFXplayer);
        }
        
        transform.position = GetRandomPositionInBounds(Camera.main);
        ColorManager.Instance.RandomColorPalette();
        TargetVerPositioner.Instance.SetRandomPositions();
        TargetVerPositioner.Instance.ResetStates();
        timer = 10;
    }
    public Vector2 GetRandomPositionInBounds(Camera camera)
    {
        // Samples viewport 0.2 to 0.8 on both axes, which keeps this object away from the screen
        // edges.
        float minX = camera.ViewportToWorldPoint(new Vector3(0.2f, 0.2f, camera.nearClipPlane)).x;
        float maxX = camera.ViewportToWorldPoint(new Vector3(0.8f, 0.2f, camera.nearClipPlane)).x;
        float minY = camera.ViewportToWorldPoint(new Vector3(0.8f, 0.2f, camera.nearClipPlane)).y;
        float maxY = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.8f, camera.nearClipPlane)).y;

        float randomX = Random.Range(minX, maxX);
        float randomY = Random.Range(minY, maxY);

        return new Vector2(randomX, randomY);
    }
}
