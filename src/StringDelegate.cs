public delegate void StringDelegate( string argument );
