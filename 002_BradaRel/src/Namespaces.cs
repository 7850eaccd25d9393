// Namespaces that are only named in using directives; no type of theirs is used.
namespace BradaRel.util { }
namespace BradaRel.Util { }
namespace BradaRel.dialogs { }
namespace BradaRel.exceptions { }
namespace BradaRel.authentication { }
namespace BradaRel.model.configuration { }
namespace BradaRel.definitions { }
namespace BradaRel.tools { }
namespace BradaRel.diagnostics.report.action { }
namespace BradaRel.serialization.api_response { }
namespace BradaRel.Analysis { }
namespace BradaRel.panels.meetlat.settings { }
namespace BradaRel.panels.base_panels { }
namespace BradaRel.config.ui { }
