/*
 * Open/close request for all nodes of the dictionary label tree (SelectDictionaryWindowViewModel).
 */
namespace ConMasClient.ViewModels
{
    public enum NodeState
    {
        Collapse,
        Expand,
    }
}
