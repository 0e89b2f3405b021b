// Stand-in for UI Extensions' HorizontalScrollSnap: pages are the children of a container; it only tracks the current page (no drag physics, no animation).
using System;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        /// <summary>Parent whose children are the pages; this transform when not set.</summary>
        public Transform _screensContainer;
        public int StartingScreen;

        /// <summary>Raised when a pointer drag on the view begins / ends (nothing in the stand-in drags).</summary>
        public event Action OnDragBegin;
        public event Action OnDragEnd;

        int m_currentScreen;
        bool m_initialized;

        public bool IsDragging { get; private set; }

        public int ScreenCount
        {
            get { return Container.childCount; }
        }

        Transform Container
        {
            get { return _screensContainer != null ? _screensContainer : transform; }
        }

        void Start()
        {
            if (!m_initialized)
            {
                Initialize();
            }
        }

        public void Initialize()
        {
            m_initialized = true;
            SnapToPage(StartingScreen);
        }

        public int CurrentScreen()
        {
            return m_currentScreen;
        }

        public void NextScreen()
        {
            SnapToPage(m_currentScreen + 1);
        }

        public void PreviousScreen()
        {
            SnapToPage(m_currentScreen - 1);
        }

        /// <summary>Moves to the page, clamped to the existing pages, and keeps a ScrollRect beside it in step.</summary>
        public void SnapToPage(int page)
        {
            int count = ScreenCount;
            m_currentScreen = Mathf.Clamp(page, 0, Mathf.Max(0, count - 1));

            ScrollRect scrollRect = GetComponent<ScrollRect>();
            if (scrollRect != null)
            {
                scrollRect.horizontalNormalizedPosition = count > 1 ? m_currentScreen / (float)(count - 1) : 0f;
            }
        }
    }
}
