/// <summary>
/// Handler signature for anything that takes one enemy definition.
/// </summary>
public delegate void EnemyDefinitionDelegate( EnemyDefinition enemyDefinition );
