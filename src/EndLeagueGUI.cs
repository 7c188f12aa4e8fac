using UnityEngine;

/// <summary>
/// Es el GUI que muestra el puntaje al terminar la carrera de liga.
/// </summary>
public class EndLeagueGUI : MonoBehaviour
{
    /// <summary>
    /// El tiempo que tarda en aparecer el tiempo final.
    /// </summary>
    [SerializeField]
    [Range(0.1f, 5f)]
    private float pointsTime = 1f;
    /// <summary>
    /// El tiempo que tarda en aparecer el numero de monedas.
    /// </summary>
    [Range(0.1f, 5f)]
    [SerializeField]
    private float coinsTime = 1f;
    /// <summary>
    /// El tiempo que tarda en aparecer el numero de diamantes.
    /// </summary>
    [Range(0.1f, 5f)]
    [SerializeField]
    private float diamondsTime = 1f;

    /// <summary>
    /// El game object que se ve mientras se realiza una compra.
    /// </summary>
    [SerializeField]
    private GameObject loading;
    /// <summary>
    /// El boton para seguir.
    /// </summary>
    [SerializeField]
    private BasicButton buttonNext;

    /// <summary>
    /// Los textos del tiempo.
    /// </summary>
    [SerializeField]
    private TextMesh points;
    /// <summary>
    /// Si se esta animado los textos del tiempo.
    /// </summary>
    private float animatingPoints;

    /// <summary>
    /// Los textos de las monedas conseguidas.
    /// </summary>
    [SerializeField]
    private TextMesh[] coins;
    /// <summary>
    /// Si se esta animando las monedas.
    /// </summary>
    private float animatingCoins;
    /// <summary>
    /// Las particulas de por el conteo de monedas.
    /// </summary>
    [SerializeField]
    private ParticleSystem coinsParticles;

    /// <summary>
    /// Los textos de los diamantes conseguidos.
    /// </summary>
    [SerializeField]
    private TextMesh[] diamonds;
    /// <summary>
    /// Si se esta animando los diamantes.
    /// </summary>
    private float animatingDiamonds;
    /// <summary>
    /// Las particulas de por el conteo de diamantes.
    /// </summary>
    [SerializeField]
    private ParticleSystem diamondsParticles;

    /// <summary>
    /// La posicion a la que se llego.
    /// </summary>
    [SerializeField]
    private Renderer position;

    /// <summary>
    /// El boton para doblar monedas.
    /// </summary>
    [SerializeField]
    private BasicButton buyCoin;
    /// <summary>
    /// El object que aparece cuando si el boton se apreta correctamente.
    /// </summary>
    [SerializeField]
    private GameObject hasDoubleCoins;

    /// <summary>
    /// El boton para doblar los diamantes.
    /// </summary>
    [SerializeField]
    private BasicButton buyDiamonds;
    /// <summary>
    /// El object que aparece cuando si el boton se apreta correctamente.
    /// </summary>
    [SerializeField]
    private GameObject hasDoubleDiamonds;

    /// <summary>
    /// La cantidad de monedas a la que hay que llegar.
    /// </summary>
    private int targetCoins;
    /// <summary>
    /// La cantidad de monedas desde la que se empieza a contar.
    /// </summary>
    private int baseCoins;
    /// <summary>
    /// La cantidad de diamantes a la que hay que llegar.
    /// </summary>
    private int targetDiamonds;
    /// <summary>
    /// La cantidad de diamantes desde la que se empieza a contar.
    /// </summary>
    private int baseDiamonds;

    /// <summary>
    /// Si se esta comprando monedas o diamantes.
    /// </summary>
    private int buyingWhat;

    /// <summary>
    /// El sonido del audio que hay mientras cuenta las monedas.
    /// </summary>
    [SerializeField]
    private AudioSource coinCount;
    /// <summary>
    /// El sonido del audio que hay mientras cuentan los diamantes.
    /// </summary>
    [SerializeField]
    private AudioSource diamondCount;

    /// <summary>
    /// El icono del diamante animado.
    /// </summary>
    [SerializeField]
    private GameObject diamondAnim;

    /// <summary>
    /// Cuando se creo las funciones del juego.
    /// </summary>
    public void Setup()
    {
        // OnEndScore is what shows this screen. The subscription is removed in OnDestroy.
        GM.EndScore += OnEndScore;

        // There is only one navigation button; it blocks itself, so later taps start no second
        // bounce or load. The scene load waits until the bounce animation completes.
        buttonNext.onClick += () =>
        {
            buttonNext.block = true;
            Vector3 localScale = buttonNext.transform.localScale;

            Vector3 scaleTarget = localScale;
            scaleTarget.x *= 0.85f;
            scaleTarget.y *= 1.25f;
            LeanTween.scale(buttonNext.gameObject, scaleTarget, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                {
                    LeanTween.scale(buttonNext.gameObject, localScale, 0.4f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                        {
                            // Outside a tournament it opens the menu. Inside one, it returns to
                            // cups or tournament depending on GT.Game.
                            if (!GM.inTournament)
                            {
                                GA.API.Design.NewEvent("Score:Stats");
                                IM.startsIn = IM.StartPoint.Menu;
                            }
                            else
                            {
                                GA.API.Design.NewEvent("Score:Next");
                                IM.startsIn = GT.Game == GT.TypeGame.Cups ? IM.StartPoint.Cups : IM.StartPoint.Tournament;
                            }
                            LoadCircuit.Show("InteractiveInterface");
                        });
                });
        };

        // The screen stays hidden until GM.EndScore fires.
        gameObject.SetActive(false);
        loading.SetActive(false);

        hasDoubleCoins.SetActive(false);
        hasDoubleDiamonds.SetActive(false);

        // Ownership is read only once. An owned doubling hides its button, and the doubled count
        // is run from Update instead.
        if (Money.DoubleCoins)
        {
            buyCoin.gameObject.SetActive(false);
        }
        else
        {
            buyCoin.onClick += () =>
            {
                loading.SetActive(true);
                // 1 means coins. BoughtDouble treats any other value as diamonds. Both buttons
                // stay blocked until the result arrives.
                buyingWhat = 1;
                buyCoin.block = true;
                buyDiamonds.block = true;
                // This is subscribed only for this purchase; BoughtDouble and ErrorBuy remove it
                // again.
                Money.BuyDoubleSuccess += BoughtDouble;
                Money.BuyDoubleFail += ErrorBuy;

                ParentaslControlPopUpIngame.Show((bool activated) =>
                    {
                        if (activated)
                        {
                            Money.BuyDoubleCoins();
                        }
                        else
                        {
                            // A refused parental gate goes through ErrorBuy to clear the loading
                            // state, unblock the buttons and drop the subscriptions.
                            ErrorBuy(string.Empty);
                        }
                    });
            };
        }

        if (Money.DoubleDiamonds)
        {
            buyDiamonds.gameObject.SetActive(false);
        }
        else
        {
            buyDiamonds.onClick += () =>
            {
                loading.SetActive(true);
                buyingWhat = 2;
                buyCoin.block = true;
                buyDiamonds.block = true;
                Money.BuyDoubleSuccess += BoughtDouble;
                Money.BuyDoubleFail += ErrorBuy;

                ParentaslControlPopUpIngame.Show((bool activated) =>
                    {
                        if (activated)
                        {
                            Money.BuyDoubleDiamonds();
                        }
                        else
                        {
                            ErrorBuy(string.Empty);
                        }
                    });
            };
        }
    }

    private void OnDestroy()
    {
        GM.EndScore -= OnEndScore;
        // Drops purchase subscriptions still pending when the screen is destroyed.
        Money.BuyDoubleSuccess -= BoughtDouble;
        Money.BuyDoubleFail -= ErrorBuy;
    }

    /// <summary>
    /// Despues de comprar dobles monedas.
    /// </summary>
    /// <param name="id">El id de la compra (No se usa).</param>
    private void BoughtDouble(string id)
    {
        buyCoin.block = false;
        buyDiamonds.block = false;
        if (buyingWhat == 1)
        {
            buyCoin.gameObject.SetActive(false);
            hasDoubleCoins.SetActive(true);
            // Counting continues from the value already shown. Example: with primaryCoin 25 it
            // counts on from 25 to 50.
            baseCoins = targetCoins;
            targetCoins = GM.mainCar.primaryCoin * 2;
            animatingCoins = coinsTime;
        }
        else
        {
            buyDiamonds.gameObject.SetActive(false);
            hasDoubleDiamonds.SetActive(true);
            baseDiamonds = targetDiamonds;
            targetDiamonds = GM.mainCar.secondaryCoin * 2;
            animatingDiamonds = diamondsTime;
        }
        loading.SetActive(false);
        Money.BuyDoubleSuccess -= BoughtDouble;
        Money.BuyDoubleFail -= ErrorBuy;
    }

    /// <summary>
    /// Despues de intentar comprar algo el cual saco un error.
    /// </summary>
    /// <param name="error">El error.</param>
    private void ErrorBuy(string error)
    {
        loading.SetActive(false);
        buyCoin.block = false;
        buyDiamonds.block = false;
        Money.BuyDoubleSuccess -= BoughtDouble;
        Money.BuyDoubleFail -= ErrorBuy;
    }

    /// <summary>
    /// Cuando se tiene que mostrar el score.
    /// </summary>
    private void OnEndScore()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().enabled = true;

        // The image array is indexed by the 0-based place.
        position.material.mainTexture = GM.positionImages[GUIManager.currentPos];
    }

    private void Update()
    {
        if (animatingPoints > 0)
        {
            animatingPoints -= Time.deltaTime;
            // Shows GUIManager.finalTime formatted as a time. It counts up from 0 as the fraction
            // falls from 1 to 0, and the clamped Lerp ends exactly on the final value.
            string timeString = Chronometer.GetTimeString(Mathf.Lerp(GUIManager.finalTime, 0, animatingPoints / pointsTime));
            points.text = timeString;
        }

        if (animatingDiamonds > 0f)
        {
            animatingDiamonds -= Time.deltaTime;
            // The value is rounded and padded to four digits.
            string diamondsString = Mathf.Lerp(targetDiamonds, baseDiamonds, animatingDiamonds / diamondsTime).ToString("0000");
            foreach (TextMesh cadaDiamond in diamonds)
            {
                cadaDiamond.text = diamondsString;
            }

            if (animatingDiamonds <= 0f)
            {
                diamondsParticles.Play();
                diamondCount.Stop();

                // Runs the doubled count when doubling was owned before the screen opened.
                // activeSelf makes it run once; the place diamonds fly after it ends.
                if (Money.DoubleDiamonds && !hasDoubleDiamonds.activeSelf)
                {
                    hasDoubleDiamonds.SetActive(true);
                    baseDiamonds = targetDiamonds;
                    targetDiamonds = GM.mainCar.secondaryCoin * 2;
                    animatingDiamonds = diamondsTime;
                    diamondCount.Play();
                }
                else if (GUIManager.currentPos < 3)
                {
                    // There are up to three flights by place: 0 gets three, 1 gets two and 2 gets
                    // one. Each takes 0.5 s after a delay of 0.2, 0.75 or 1.3 s, and each arrival
                    // calls AddPoint by name.
                    diamondAnim.SetActive(true);
                    iTween.MoveTo(diamondAnim, iTween.Hash(
                                "position", diamondsParticles.transform.parent.localPosition + V3.back * 0.1f,
                                "islocal", true,
                                "easetype", iTween.EaseType.easeInOutQuad,
                                "time", 0.5f,
                                "delay", 0.2f,
                                "oncomplete", "AddPoint",
                                "oncompletetarget", gameObject
                            ));

                    if (GUIManager.currentPos < 2)
                    {
                        iTween.MoveTo(diamondAnim, iTween.Hash(
                                    "position", diamondsParticles.transform.parent.localPosition + V3.back * 0.1f,
                                    "islocal", true,
                                    "easetype", iTween.EaseType.easeInOutQuad,
                                    "time", 0.5f,
                                    "delay", 0.75f,
                                    "oncomplete", "AddPoint",
                                    "oncompletetarget", gameObject
                                ));
                    }

                    if (GUIManager.currentPos < 1)
                    {
                        iTween.MoveTo(diamondAnim, iTween.Hash(
                                    "position", diamondsParticles.transform.parent.localPosition + V3.back * 0.1f,
                                    "islocal", true,
                                    "easetype", iTween.EaseType.easeInOutQuad,
                                    "time", 0.5f,
                                    "delay", 1.3f,
                                    "oncomplete", "AddPoint",
                                    "oncompletetarget", gameObject
                                ));
                    }

                    // The delay is 0.545 × (3 − place) + 0.205, e.g. 1.84 s for place 0, just
                    // after the last flight ends at 1.8 s.
                    Invoke("DisableDiamondAnim", 0.545f * (3 - GUIManager.currentPos) + 0.205f);
                }
            }
        }

        if (animatingCoins > 0f)
        {
            animatingCoins -= Time.deltaTime;
            string coinsString = Mathf.Lerp(targetCoins, baseCoins, animatingCoins / coinsTime).ToString("0000");
            foreach (TextMesh cadaCoin in coins)
            {
                cadaCoin.text = coinsString;
            }

            if (animatingCoins <= 0f)
            {
                coinsParticles.Play();
                coinCount.Stop();

                // The same one-time doubled count for coins.
                if (Money.DoubleCoins && !hasDoubleCoins.activeSelf)
                {
                    hasDoubleCoins.SetActive(true);
                    baseCoins = targetCoins;
                    targetCoins = GM.mainCar.primaryCoin * 2;
                    animatingCoins = coinsTime;
                    coinCount.Play();
                }
            }
        }
    }

    /// <summary>
    /// Se le llama cuando el icono del diamante llega a la posición.
    /// </summary>
    public void AddPoint()
    {
        // Returns the icon to the place image, ready for the next delayed flight.
        diamondAnim.transform.localPosition = position.transform.localPosition + V3.back * 0.1f;

        // Kept in targetDiamonds so a later doubled count starts from this total.
        targetDiamonds++;
        string diamondsString = targetDiamonds.ToString("0000");
        foreach (TextMesh cadaDiamond in diamonds)
        {
            cadaDiamond.text = diamondsString;
        }
    }

    /// <summary>
    /// Se le llama para ocultar el icono del diamante animado.
    /// </summary>
    private void DisableDiamondAnim()
    {
        diamondAnim.SetActive(false);
    }

    /// <summary>
    /// Se le llama cuando se tiene que comenzar el conteo de puntaje.
    /// </summary>
    public void StartPointsCount()
    {
        // Started from the animation; Update does the counting.
        animatingPoints = pointsTime;
    }

    /// <summary>
    /// Se le llama cuando se tiene que comenzar el conteo de diamantes.
    /// </summary>
    public void StartDiamondCount()
    {
        animatingDiamonds = diamondsTime;
        baseDiamonds = 0;
        targetDiamonds = GM.mainCar.secondaryCoin;
        diamondCount.Play();
    }

    /// <summary>
    /// Se le llama cuando se tiene que comenzar el conteo de monedas.
    /// </summary>
    public void StartCoinCount()
    {
        animatingCoins = coinsTime;
        baseCoins = 0;
        targetCoins = GM.mainCar.primaryCoin;
        coinCount.Play();
    }

    /// <summary>
    /// Para el animator (Se hace desde los anim).
    /// </summary>
    public void StopAnimator()
    {
        // Called by the animation. OnEndScore enables it again.
        GetComponent<Animator>().enabled = false;
    }
}
