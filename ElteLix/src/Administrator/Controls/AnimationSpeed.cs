/*
 * Animation speeds. Fast is an alias that shares High's value, one.
 */
namespace ElteLix.Administrator.Controls {
    public enum AnimationSpeed { NoAnimation = 0, High, Medium, Low, Fast = High }
}
