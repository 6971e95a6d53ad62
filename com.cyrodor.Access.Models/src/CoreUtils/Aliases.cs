// Log is the models' Logger under the name they call it by.
global using Log = com.cyrodor.Access.Logger;

// Namespaces the models import that hold nothing they use.
namespace com.cyrodor.Access.Sessions { }
namespace com.cyrodor.Access.Core { }
namespace com.cyrodor.Access.Sdk { }
namespace com.cyrodor.Access.Models.Maps { }
namespace com.cyrodor.Network { }
namespace com.cyrodor.ComponentModel { }
namespace com.cyteno.Access.Models { }
namespace com.cyteno.CardSimLib.CoreUtils { }
namespace Cyteno.Core.iOS { }
namespace Cyteno.Core.Android { }
namespace Cyteno.JsonApi.Core { }
namespace Cyteno.CoreHttp { }
namespace Cyteno.CoreJsonParser { }
namespace Serialization.Proto { }
