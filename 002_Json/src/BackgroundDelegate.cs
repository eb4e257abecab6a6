public delegate void BackgroundDelegate();
