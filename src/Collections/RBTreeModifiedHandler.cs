namespace Intuit.Spc.Foundations.PortabilitySpecific.Collections
{
    /// <summary>   
    /// Defines the delegate called when the tree is modified 
    /// </summary>  
    delegate void RBTreeModifiedHandler();

}
