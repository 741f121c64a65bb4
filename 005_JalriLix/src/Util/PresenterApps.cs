/*
 * Defines enumerations for the presentation program in use and for USB drive insertion and removal
 * events.
 */
namespace JalriLix.Util
{
    public enum PresenterApps
    {
        /// <summary>
        /// None is 0, so it is the value a field of this type has before anything is assigned to
        /// it.
        /// </summary>
        None,
        /// <summary>
        /// The values are numbered by declaration order, so inserting a member shifts every member
        /// after it, including any stored value.
        /// </summary>
        PowerPoint16,             
        PowerPoint15 ,            
        PowerPoint14,             
        AdobeReader,              
        Acrobat ,                 
        PreziNextDesktop,         
        PreziClassicDesktop,      
        GoogleSlidesEdge ,        
        GoogleSlidesIE ,          
        GoogleSlidesChrome,       
        GoogleSlidesFirefox,      
        PowerpointEdge ,          
        PowerpointIE  ,           
        PowerpointChrome ,        
        PowerpointFirefox ,       
        PreziClassicEdge,         
        PreziClassicIE ,          
        PreziClassicChrome ,      
        PreziClassicFirefox ,     
        PreziNextEdge ,           
        PreziNextIE ,             
        PreziNextChrome,          
        PreziNextFirefox ,        
    }

    public enum UsbDriveEventType
    {
        /// <summary>
        /// The two values are explicitly 2 and 3, and no member is 0, so a default
        /// UsbDriveEventType matches no named value.
        /// </summary>
        Inserted = 2,
        Removed = 3
    }
}
