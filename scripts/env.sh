# Settings for the start and test commands: this machine's database and stand-in servers, es-ES dates.
export BRATETO_DB_HOST=${BRATETO_DB_HOST:-127.0.0.1}
export BRATETO_DB_PASSWORD=${BRATETO_DB_PASSWORD:-brateto}
export LANG=es_ES.UTF-8
export MONO_IOMAP=all
