public delegate void VoidDelegate();
