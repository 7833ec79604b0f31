public delegate void StringFloatDelegate( string key, float value );
