public delegate void TutorialDelegate( TutorialStep step );
