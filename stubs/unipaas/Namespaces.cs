// Namespaces of the maker's library that the runtime's files import and from which they use nothing.
namespace com.torrimex.unipaas.Config { }
namespace com.torrimex.unipaas.bl { }
namespace com.torrimex.unipaas.exceptions { }
namespace com.torrimex.unipaas.management.tasks.events { }
namespace com.torrimex.unipaas.management.tasks.taskTags { }
namespace com.torrimex.unipaas.management.tasks.modelManager { }
