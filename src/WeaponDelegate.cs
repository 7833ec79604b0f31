public delegate void WeaponDelegate( Weapon weapon );
