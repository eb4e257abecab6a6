public delegate void OnSuccess();
