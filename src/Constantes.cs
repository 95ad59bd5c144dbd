/*
 * Holds string identifiers for achievements and a leaderboard as compile-time constants, so
 * callers refer to them by name instead of repeating the literal text.
 */
using UnityEngine;

/// <summary>
/// Const values are inlined into callers at compile time, so edits need those callers rebuilt.
/// </summary>
public static class Constantes
{
    public const string achievement_segundo_paquete = "ACHIEVEMENT_ID_PLACEHOLDER_2";
    public const string achievement_septimo_paquete = "ACHIEVEMENT_ID_PLACEHOLDER_7";
    public const string achievement_quinto_paquete = "ACHIEVEMENT_ID_PLACEHOLDER_5";
    public const string achievement_tercer_paquete = "ACHIEVEMENT_ID_PLACEHOLDER_3";
    public const string leaderboard_tabla_de_clasificacion = "LEADERBOARD_ID_PLACEHOLDER";
    public const string achievement_primer_paquete = "ACHIEVEMENT_ID_PLACEHOLDER_1";
    public const string achievement_sexto_paquete = "ACHIEVEMENT_ID_PLACEHOLDER_6";
    public const string achievement_octavo_paquete = "ACHIEVEMENT_ID_PLACEHOLDER_8";
    public const string achievement_cuarto_paquete = "ACHIEVEMENT_ID_PLACEHOLDER_4";
}
