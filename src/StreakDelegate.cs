public delegate void StreakDelegate( StreakManager.Counter counter );
