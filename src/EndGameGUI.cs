using UnityEngine;

/// <summary>
/// Es el GUI que muestra el puntaje al terminar la carrera.
/// </summary>
public class EndGameGUI : MonoBehaviour
{
    /// <summary>
    /// El tiempo que tarda en aparecer el tiempo final.
    /// </summary>
    [Range(0.1f, 5f)]
    [SerializeField]
    private float finalTimeTime = 1f;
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
    /// El tiempo que pasa entre la aparicion de una estrella y la siguiente.
    /// </summary>
    [SerializeField]
    [Range(0.1f, 5f)]
    private float starsTime = 1f;

    /// <summary>
    /// El game object que se ve mientras se realiza una compra.
    /// </summary>
    [SerializeField]
    private GameObject loading;
    /// <summary>
    /// El boton para segir intentando.
    /// </summary>
    [SerializeField]
    private BasicButton buttonRetry;
    /// <summary>
    /// El boton para ir a configrurar.
    /// </summary>
    [SerializeField]
    private BasicButton buttonConfigure;
    /// <summary>
    /// El boton para seguir en el torneo.
    /// </summary>
    [SerializeField]
    private BasicButton buttonNext;

    /// <summary>
    /// Los textos del tiempo.
    /// </summary>
    [SerializeField]
    private TextMesh[] finalTime;
    /// <summary>
    /// Si se esta animado los textos del tiempo.
    /// </summary>
    private float animatingTime;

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
    /// La estrella que aparece en el primario.
    /// </summary>
    [SerializeField]
    private GameObject star01;
    /// <summary>
    /// La estrella que aparece en el segundo.
    /// </summary>
    [SerializeField]
    private GameObject star02;
    /// <summary>
    /// La estrella que aparece en el tercero.
    /// </summary>
    [SerializeField]
    private GameObject star03;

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
        // OnEndScore is what shows this screen. The subscription is removed in OnDestroy so the
        // static event never calls into a destroyed screen.
        GM.EndScore += OnEndScore;

        // Pressing one navigation button blocks the other two, so only one scene load can start
        // during the bounce animation.
        buttonRetry.onClick += () =>
        {
            buttonConfigure.block = true;
            buttonNext.block = true;

            Vector3 localScale = buttonRetry.transform.localScale;

            Vector3 scaleTarget = localScale;
            // The button squashes to 85% width and 125% height for 0.1 s, then springs back over
            // 0.4 s. The action runs only when the spring-back completes.
            scaleTarget.x *= 0.85f;
            scaleTarget.y *= 1.25f;
            LeanTween.scale(buttonRetry.gameObject, scaleTarget, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                {
                    LeanTween.scale(buttonRetry.gameObject, localScale, 0.4f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                        {
                            GA.API.Design.NewEvent("Score:Again");
                            // Reloading the current level restarts the same circuit.
                            LoadCircuit.Show(Application.loadedLevelName);
                        });
                });
        };

        buttonConfigure.onClick += () =>
        {
            buttonRetry.block = true;
            buttonNext.block = true;

            Vector3 localScale = buttonConfigure.transform.localScale;

            Vector3 scaleTarget = localScale;
            scaleTarget.x *= 0.85f;
            scaleTarget.y *= 1.25f;
            LeanTween.scale(buttonConfigure.gameObject, scaleTarget, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                {
                    LeanTween.scale(buttonConfigure.gameObject, localScale, 0.4f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                        {
                            // startsIn must be set before the load so the interface scene opens on
                            // the configure screen.
                            IM.startsIn = IM.StartPoint.Configure;
                            LoadCircuit.Show("InteractiveInterface");
                        });
                });
        };

        buttonNext.onClick += () =>
        {
            buttonRetry.block = true;
            buttonConfigure.block = true;

            Vector3 localScale = buttonNext.transform.localScale;

            Vector3 scaleTarget = localScale;
            scaleTarget.x *= 0.85f;
            scaleTarget.y *= 1.25f;
            LeanTween.scale(buttonNext.gameObject, scaleTarget, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                {
                    LeanTween.scale(buttonNext.gameObject, localScale, 0.4f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                        {
                            IM.startsIn = IM.StartPoint.Tournament;
                            LoadCircuit.Show("InteractiveInterface");
                        });
                });
        };

        // The screen stays hidden until GM.EndScore fires.
        gameObject.SetActive(false);
        loading.SetActive(false);

        hasDoubleCoins.SetActive(false);
        hasDoubleDiamonds.SetActive(false);

        // Ownership is read only once, here. If double coins is already owned, the button is
        // hidden, no handler is attached, and the doubled count is run from Update instead.
        if (Money.DoubleCoins)
        {
            buyCoin.gameObject.SetActive(false);
        }
        else
        {
            buyCoin.onClick += () =>
            {
                loading.SetActive(true);
                // 1 means coins. BoughtDouble treats any other value as diamonds.
                buyingWhat = 1;
                // Both buy buttons stay blocked until BoughtDouble or ErrorBuy releases them, so
                // only one purchase is pending at a time.
                buyCoin.block = true;
                buyDiamonds.block = true;
                // This is subscribed per purchase and removed again in BoughtDouble and ErrorBuy,
                // so purchase results reach this screen only while one of its purchases is
                // pending.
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
                            // A refused parental gate reuses ErrorBuy to hide the loading object,
                            // unblock the buttons and drop the purchase subscriptions.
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
        // This also drops the purchase subscriptions in case the screen is destroyed while a
        // purchase is still pending.
        GM.EndScore -= OnEndScore;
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
            // The new count starts from the value already shown. Example: with primaryCoin 40 it
            // counts on from 40 to 80.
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

        // This runs only when another tournament is still locked and this race beat the stored
        // best place. Places are 0-based, so a lower value is better.
        if (TournamentMode.NextUnlock > 0 && GUIManager.currentPos < GUIManager.oldPos)
        {
            // Swaps the stars of the old best place for those of the new one: place 0 is worth 3,
            // 1 is worth 2, 2 is worth 1, any other place 0. Example: AllStars 10, old place 2 and
            // new best 0 give 10 - 1 + 3 = 12.
            int starsWithOutThis = TournamentMode.AllStars;
            switch (GUIManager.oldPos)
            {
                case 0:
                    starsWithOutThis -= 3;
                    break;
                case 1:
                    starsWithOutThis -= 2;
                    break;
                case 2:
                    starsWithOutThis -= 1;
                    break;
            }
            switch (GUIManager.finalPosGeneral)
            {
                case 0:
                    starsWithOutThis += 3;
                    break;
                case 1:
                    starsWithOutThis += 2;
                    break;
                case 2:
                    starsWithOutThis += 1;
                    break;
            }

            // Announces only when the total grows and reaches NextUnlock. With NextUnlock 12, the
            // example above announces.
            if (TournamentMode.AllStars < starsWithOutThis && TournamentMode.NextUnlock <= starsWithOutThis)
            {
                // The per-name flag in GhostPrefs makes the announcement appear at most once for
                // each tournament.
                if (GhostPrefs.GetInt("Tournament unlocked: " + TournamentMode.NexUnlockName, 0) == 0)
                {
                    // Falls back to an English text when the localization key is missing. The
                    // message is wrapped at 50 characters, with the Arabic flag passed to the
                    // breaker.
                    PopupInGame.AddMessage(StringHelper.StringBreaker((LocalizationManager.GetText("torUn") == null ? "Tournament unlocked:" : LocalizationManager.GetText("torUn").text) + " " + TournamentMode.NexUnlockNameLoc, 50, (LocalizationManager.UseLanguage == SystemLanguage.Arabic)), null);
                    GhostPrefs.SetInt("Tournament unlocked: " + TournamentMode.NexUnlockName, 1);
                }
            }

            // Places are reported 1-based. Coins are the money gained since GUIManager recorded
            // GM.startCircuitMoney in Awake.
            GA.API.Design.NewEvent("Torneo:Torneos:" + TournamentControl.lastTournament.name.Replace(" ", string.Empty) + ":" + Application.loadedLevelName + ":Pos", GUIManager.currentPos + 1);
            GA.API.Design.NewEvent("Torneo:Torneos:" + TournamentControl.lastTournament.name.Replace(" ", string.Empty) + ":" + Application.loadedLevelName + ":Monedas", Money.GameMoney - GM.startCircuitMoney);
        }

        // positionImages is indexed by the 0-based place, so it needs an entry for every place a
        // car can finish in.
        position.material.mainTexture = GM.positionImages[GUIManager.currentPos];
    }

    private void Update()
    {
        if (animatingTime > 0)
        {
            animatingTime -= Time.deltaTime;
            // The fraction falls from 1 to 0, so the shown time rises from 0 to finalTime.
            // Example: with finalTimeTime 1 s and 0.25 s left, it shows 75% of finalTime.
            // Mathf.Lerp clamps, so the last frame shows exactly finalTime even when the timer
            // goes below zero.
            string timeString = Chronometer.GetTimeString(Mathf.Lerp(GUIManager.finalTime, 0, animatingTime / finalTimeTime));
            foreach (TextMesh cadaFinalTime in finalTime)
            {
                cadaFinalTime.text = timeString;
            }
        }

        if (animatingDiamonds > 0f)
        {
            animatingDiamonds -= Time.deltaTime;
            // "0000" rounds the value and pads it to four digits, e.g. 7.6 shows as 0008.
            string diamondsString = Mathf.Lerp(targetDiamonds, baseDiamonds, animatingDiamonds / diamondsTime).ToString("0000");
            foreach (TextMesh cadaDiamond in diamonds)
            {
                cadaDiamond.text = diamondsString;
            }

            // When the count ends, it either runs a second count to the doubled value or flies the
            // place reward diamonds in.
            if (animatingDiamonds <= 0f)
            {
                diamondsParticles.Play();
                diamondCount.Stop();

                // Covers double diamonds owned before this screen opened. The activeSelf check
                // lets the doubled count run only once, and the place diamonds fly after it ends.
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
                    // Place 0 gets three flights, 1 gets two and 2 gets one, matching the diamonds
                    // GUIManager adds for that place. Each flight takes 0.5 s and starts after
                    // 0.2, 0.75 or 1.3 s; each arrival calls AddPoint.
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

                    // Hides the icon just after the last flight ends. For place 0 this is 0.545 ×
                    // 3 + 0.205 = 1.84 s, against 1.3 + 0.5 = 1.8 s. For place 2 it is 0.75 s,
                    // against 0.7 s.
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

                // The same one-time doubled count for coins owned before this screen opened; coins
                // have no place reward.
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
        // Puts the icon back on the place image after each arrival, ready for the next delayed
        // flight. AddPoint is named as a string in the iTween hashes, so renaming it breaks the
        // flights.
        diamondAnim.transform.localPosition = position.transform.localPosition + V3.back * 0.1f;

        // Each arrival adds one to the shown total right away. targetDiamonds keeps that total, so
        // a later doubled count resumes from it.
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
    /// Se le llama desde Anims para que aparezcan las estrellas.
    /// </summary>
    public void ShowStars()
    {
        // Called from an animation event. Place 0 shows three stars, 1 shows two and 2 shows one.
        // The second and third stars follow starsTime and 2 × starsTime after the first, and
        // Invoke finds them by name.
        if (GUIManager.currentPos < 3)
        {
            star01.SetActive(true);
        }

        if (GUIManager.currentPos < 2)
        {
            Invoke("ShowStar2", starsTime);
        }

        if (GUIManager.currentPos < 1)
        {
            Invoke("ShowStar3", starsTime * 2);
        }
    }

    /// <summary>
    /// Se le llama desde ShowStars para que aparezcan la estrella dos.
    /// </summary>
    private void ShowStar2()
    {
        star02.SetActive(true);
    }

    /// <summary>
    /// Se le llama desde ShowStars para que aparezcan la estrella tres.
    /// </summary>
    private void ShowStar3()
    {
        star03.SetActive(true);
    }

    /// <summary>
    /// Se le llama cuando se tiene que comenzar el conteo de tiempo.
    /// </summary>
    public void StartTimerCount()
    {
        // Update runs the time count from here; this is started by the animation.
        animatingTime = finalTimeTime;
    }

    /// <summary>
    /// Se le llama cuando se tiene que comenzar el conteo de diamantes.
    /// </summary>
    public void StartDiamondCount()
    {
        // Base and target are set before Update reads them. The count goes from 0 to the car's
        // secondaryCoin over diamondsTime.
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
        // Freezes the animator when its clip ends. OnEndScore enables it again.
        GetComponent<Animator>().enabled = false;
    }
}
