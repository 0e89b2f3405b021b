/*
 * Two-ring prize wheel: the top ring carries eight coin prizes and the bottom ring eight
 * multipliers at matching indices. OnPageOpen builds the prizes, resets the multiplier to 1 and
 * randomizes both rings. SpinTop and SpinBottom start SpinSequence only when _State expects that
 * ring. SpinSequence plays tick audio while the ring turns, reads the landed index, stores the
 * prize or multiplier, and hands their product and the ring's m_afterState to the SpinnerPage
 * singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spinner : MonoBehaviour
{
    public enum State
    {
        Initial,
        AfterSpin,
        AfterBonusSpin,
        Spinning,
        WaitingForPrizeSpin, 
        WaitingForMultiplierSpin
    }

    public State _State { get; set; }
    public bool _Active { get; set; }

    public enum Highlight
    {
        Prize,
        Multiplier,
        Full
    }

    public enum Dim
    {
        None,
        Bottom_Full,
        Bottom_Hole,
        Top_Full,
        Top_Hole,
        All_Full,
        All_Holes
    }

    public SpinnerRing m_topRing;
    public SpinnerRing m_bottomRing;
    public Animation m_arrow;
    public SpinnerHighlighter[] m_highlighters;

    SpinnerAudio m_audio;
    SpinnerEffects m_fx;

    public enum SpinType
    {
        Prize,
        Multiplier
    }

    public class Prize
    {
        public int CoinPrize;

        public Prize(int coin)
        {
            CoinPrize = coin;
        }
    }

    Prize[] m_prizes;
    int m_prize;
    int m_multiplier;
    /// <summary>
    /// Index 0 on each ring holds its largest entry (×10 here, and 100 coins before rounding in
    /// InitializePrizes), which SpinSequence treats as a big win.
    /// </summary>
    int[] m_multipliers = { 10, 2, 3, 2, 5, 2, 3, 2 };

    private void Awake()
    {
        m_audio = GetComponent<SpinnerAudio>();
        m_fx = GetComponentInChildren<SpinnerEffects>();
    }

    public void InitializePrizes()
    {
        m_prizes = new Prize[]
        {
            new Prize(100),
            new Prize(5),
            new Prize(15),
            new Prize(5),
            new Prize(50),
            new Prize(5),
            new Prize(15),
            new Prize(5),
        };

        AbbreviateAndRoundUpPrizes(m_prizes);
    }

    void AbbreviateAndRoundUpPrizes(Prize[] prizes)
    {
        for(int i = 0; i < prizes.Length; i++)
        {
            int orig = prizes[i].CoinPrize;
            prizes[i].CoinPrize = StringFormats.RoundNumberToThreeDigits(orig);
        }
    }

    public void OnPageOpen()
    {
        InitializePrizes();

        // Starting at 1 makes a top-ring spin pay just its coin prize until a bottom spin sets a
        // multiplier.
        m_multiplier = 1;

        m_topRing.Initialize(m_prizes);
        m_bottomRing.Initialize(m_multipliers);

        m_topRing.RandomizeRotation();
        m_bottomRing.RandomizeRotation();

        m_arrow.gameObject.SetActive(true);
        // Poses the arrow on the clip's first frame without playing it; OnBonusSpinEnabled plays
        // it later.
        m_arrow.clip.SampleAnimation(m_arrow.gameObject, 0);
    }

    public void OnBonusSpinEnabled()
    {
        m_arrow.Play();
    }

    public void SetHighlight(Highlight type)
    {
        for (int i = 0; i < m_highlighters.Length; i++)
        {
            // Enables only the highlighters whose m_type matches, so Full shows just those tagged
            // Full.
            bool active = (m_highlighters[i].m_type == type);
            m_highlighters[i].gameObject.SetActive(active);
        }
    }

    public void SpinTop()
    {
        // Runs only while _State is WaitingForPrizeSpin; a tap in any other state, such as
        // Spinning, does nothing.
        if (_State == State.WaitingForPrizeSpin)
        {
            StartCoroutine(SpinSequence(m_topRing));
        }
    }

    public void SpinBottom()
    {
        if (_State == State.WaitingForMultiplierSpin)
        {
            StartCoroutine(SpinSequence(m_bottomRing));
        }
    }

    IEnumerator SpinSequence(SpinnerRing ring)
    {
        SingletonBehaviour<SpinnerPage>.Instance.InitializeState(State.Spinning);

        ring.Stop();
        ring.Spin();

        yield return new WaitForSeconds(0.1f);

        //loop audio
        while(ring.IsSpinning())
        {
            if(ring.ValidForTickAudio())
            {
                m_audio.PlayTick();
            }

            yield return null;
        }

        ring.Stop();

        //wait after audio
        yield return new WaitForSeconds(0.5f);

        bool bigWin = false;

        if(ring.m_type == SpinnerRing.Type.Top)
        {
            // GetPrizeIndex is treated as 1-based, so a result of 1 maps to array index 0, the big
            // win.
            int prizeIndex = ring.GetPrizeIndex() - 1;
            m_prize = m_prizes[prizeIndex].CoinPrize;

            if(prizeIndex == 0)
            {
                bigWin = true;
            }
        }
        else if(ring.m_type == SpinnerRing.Type.Bottom)
        {
            int prizeIndex = ring.GetPrizeIndex() - 1;
            m_multiplier = m_multipliers[prizeIndex];

            if(prizeIndex == 0)
            {
                bigWin = true;
            }
        }

        // m_prize persists from the top spin, so a 15-coin prize followed by a ×3 multiplier gives
        // 45.
        int prize = m_prize * m_multiplier;
        m_fx.Flash();
        m_fx.AnimateCoins();
       
        ring.Stabilize();

        m_audio.PlayWinAudio(bigWin);

        SingletonBehaviour<SpinnerPage>.Instance.InitializeState(ring.m_afterState, prize);
    }

    public void SetDim(Dim dim)
    {
        m_topRing.SetDim(dim);
        m_bottomRing.SetDim(dim);
    }
}
