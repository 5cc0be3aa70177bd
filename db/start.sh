#!/usr/bin/env bash
# Installs MariaDB when it is missing, starts it, and loads db/eBuzz.sql into a fresh
# database "ebuzz" owned by the user ebuzz (password ebuzz). Safe to run again.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
if ! command -v mariadbd >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
  service mariadb start
fi
mariadb <<'SQL'
DROP DATABASE IF EXISTS ebuzz;
CREATE DATABASE ebuzz CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'ebuzz'@'localhost' IDENTIFIED BY 'ebuzz';
CREATE USER IF NOT EXISTS 'ebuzz'@'127.0.0.1' IDENTIFIED BY 'ebuzz';
GRANT ALL ON ebuzz.* TO 'ebuzz'@'localhost';
GRANT ALL ON ebuzz.* TO 'ebuzz'@'127.0.0.1';
SQL
mariadb -uebuzz -pebuzz -h127.0.0.1 ebuzz < "$here/eBuzz.sql"
