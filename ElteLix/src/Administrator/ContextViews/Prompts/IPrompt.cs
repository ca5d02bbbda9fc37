/*
 * Read-only prompt with its id, description, prompt text and placeholder count.
 */
namespace ElteLix.Administrator.ContextViews.Prompts
{
    internal interface IPrompt
    {
        int Id { get; }
        string Description { get; }
        int PlaceholderCount { get; }
        string PromptText { get; }
    }
}
