/*
 * Declares FieldTemplateConfig, an empty class with no fields or methods.
 */
namespace ResumePlease.Interview.Configs
{
    public class FieldTemplateConfig
    {
    }
}
